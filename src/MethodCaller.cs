/*
 * Holds a UnityEvent set in the Inspector and destroys its own component in Awake.
 */
using UnityEngine;
using UnityEngine.Events;

public class MethodCaller : MonoBehaviour
{
    public UnityEvent call;

    private void Awake()
    {
        //最初に自身を削除する
        Destroy(this);
    }
}
