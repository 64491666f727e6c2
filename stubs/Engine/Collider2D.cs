// Stand-in for Unity's Collider2D (engine; not rebuilt).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 offset_;
        [SerializeField] private bool isTrigger_;

        public Vector2 offset { get => offset_; set => offset_ = value; }

        // Held only: every overlap of two boxes counts as a trigger entry here.
        public bool isTrigger { get => isTrigger_; set => isTrigger_ = value; }

        // Zero when disabled or inactive, as in Unity.
        public virtual Bounds bounds => new Bounds(Vector3.zero, Vector3.zero);
    }
}
