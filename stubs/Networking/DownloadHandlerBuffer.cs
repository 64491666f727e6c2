// Stand-in for Unity's DownloadHandlerBuffer (engine networking): keeps the received body in memory.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
