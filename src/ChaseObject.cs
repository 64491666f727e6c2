/*
 * Copies the referenced object's world position onto this object every frame, with no offset or
 * smoothing.
 */
using UnityEngine;

public class ChaseObject : MonoBehaviour
{
    [SerializeField] private GameObject chaseObject_ = null;
    private void Update()
    {
        transform.position = chaseObject_.transform.position;
    }
}
