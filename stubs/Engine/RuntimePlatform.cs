// Stand-in for Unity's RuntimePlatform (engine; not rebuilt): the platforms the code tells apart.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        Android = 11,
    }
}
