/*
 * Request body sent by Api.Post; JsonUtility turns its public fields into JSON keys.
 */
using UnityEngine;
using UnityEngine.Networking;


public class PostData
{
    public string api;
    public string uuid;
}
