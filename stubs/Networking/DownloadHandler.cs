// Stand-in for Unity's DownloadHandler (engine networking): the body a UnityWebRequest received.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
    }
}
