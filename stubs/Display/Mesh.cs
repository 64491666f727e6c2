// Stand-in for Unity's Mesh (engine asset; nothing is drawn): a blank placeholder.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Mesh() { }
    }
}
