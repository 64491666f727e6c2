// Stand-in for Unity's Rigidbody2D (engine; not rebuilt): only marks the body its object's colliders move with.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
    }
}
