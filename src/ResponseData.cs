/*
 * Base reply type for Api; JsonUtility fills resultCode from the matching JSON key.
 */
using UnityEngine;
using UnityEngine.Networking;


public class ResponseData
{
    public int resultCode;
}
