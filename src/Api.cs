/*
 * Sends a PostData object as a JSON POST body to a fixed endpoint and parses the reply into T.
 * Post is a coroutine, so the caller must run it to completion before reading response, which
 * stays null until the first call finishes.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;


public class Api<T> where T : ResponseData
{
    private const string URI = "https://api.example/provisional";

    private T response_;
    public T response { get { return response_; } }

    public IEnumerator Post(PostData postData)
    {
        UnityWebRequest request = new UnityWebRequest(URI, "POST");
        byte[] bodyRaw = Encoding.UTF8.GetBytes(JsonUtility.ToJson(postData));

        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.Send();

        Debug.Log("Status Code: " + request.responseCode);
        Debug.Log("DownloadHandler Text: " + request.downloadHandler.text);

        // JsonUtility fills only the public fields of T whose names match keys in the reply, and
        // each finished call replaces the previous response.
        response_ = JsonUtility.FromJson<T>(request.downloadHandler.text);

        request.Dispose();
    }
}
