/*
 * Forwards every 2D trigger entry to the action given by Init, so Init must run before any
 * trigger.
 */
using UnityEngine;

public class MemuCollider : MonoBehaviour
{
    private System.Action callback;

    public void Init(System.Action action)
    {
        callback = action;
    }

    /// <summary>
    /// あたり判定に入った時
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        callback();
    }
}
