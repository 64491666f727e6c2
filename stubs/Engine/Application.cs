// Stand-in for Unity's Application (engine; not rebuilt).
namespace UnityEngine
{
    public static class Application
    {
        public static string version => "1.0.0";
        public static RuntimePlatform platform => Host.Platform;
        public static string persistentDataPath => Host.SaveFolder;

        public static void OpenURL(string url) => Host.Output?.Invoke("OpenURL: " + url);
    }
}
