// Stand-in for Unity's native scene record (engine internals; not rebuilt).
namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal readonly string name;

        internal SceneData(string name) { this.name = name; }
    }
}
