/*
 * Copies another object's mesh once at Start, and that object's renderer materials every frame,
 * onto this object's MeshFilter and MeshRenderer.
 */
using UnityEngine;

public class MeshOutline : MonoBehaviour
{
    [SerializeField] private MeshFilter mesh_ = null;
    void Start()
    {
        // MeshFilter.mesh returns that filter's own mesh instance, and this object then shares
        // that instance.
        Mesh mesh = mesh_.mesh;
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshRenderer>().materials = mesh_.GetComponent<MeshRenderer>().materials;
    }

    void Update()
    {
        GetComponent<MeshRenderer>().materials = mesh_.GetComponent<MeshRenderer>().materials;
    }
}
