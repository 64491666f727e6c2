// Stand-in for Unity's MeshFilter (engine; nothing is drawn): holds its mesh.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }
}
