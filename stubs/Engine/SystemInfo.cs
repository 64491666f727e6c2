// Stand-in for Unity's SystemInfo (engine; not rebuilt): fixed stand-in values.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel => "StandInDevice";
        public static string operatingSystem => "StandInOS 1.0";
    }
}
