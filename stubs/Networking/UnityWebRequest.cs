// Stand-in for Unity's UnityWebRequest (engine networking): real HTTP through HttpClient, done inside Send(); Host.ServerAddress redirects it.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : System.IDisposable
    {
        private static readonly HttpClient client_ = new HttpClient();
        private readonly Dictionary<string, string> headers_ = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }

        /// <summary>
        /// Every name is stored and sent as given; Unity's UnityWebRequest refuses some header
        /// names, such as Content-Length and Host, which this stub passes on.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            headers_[name] = value;
        }

        // The request runs to its end here; the returned operation is already done. On a failed
        // connection responseCode stays 0 and nothing is downloaded, as in Unity.
        public AsyncOperation Send()
        {
            var uri = new System.Uri(url);
            if (!string.IsNullOrEmpty(Host.ServerAddress))
            {
                // Only the path and query of url survive the redirect, always over plain http; the
                // real class has no such redirect.
                uri = new System.Uri("http://" + Host.ServerAddress + uri.PathAndQuery);
            }
            var request = new HttpRequestMessage(new HttpMethod(method), uri);
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var h in headers_)
            {
                if (request.Content != null && h.Key.StartsWith("Content-", System.StringComparison.OrdinalIgnoreCase))
                {
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else
                {
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            try
            {
                using (var response = client_.Send(request))
                using (var body = new MemoryStream())
                {
                    responseCode = (long)response.StatusCode;
                    response.Content.ReadAsStream().CopyTo(body);
                    if (downloadHandler != null)
                    {
                        downloadHandler.data = body.ToArray();
                    }
                }
            }
            catch (HttpRequestException)
            {
                responseCode = 0;
            }
            return new AsyncOperation();
        }

        // Releases the request with its handlers, as Unity's does; nothing native is held here.
        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }
}
