// Stand-in for Unity's AndroidJavaClass (an Android device; no Java runs): construction and each call are shown in the host's output.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        // Prints e.g. "Android class UnityPlayer".
        public AndroidJavaClass(string className)
        {
            Host.Output("Android class " + ShortName(className));
        }
    }
}
