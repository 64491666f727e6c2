// Stand-in for Unity's UploadHandler (engine networking): the body a UnityWebRequest sends.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }
}
