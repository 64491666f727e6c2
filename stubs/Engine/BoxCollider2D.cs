// Stand-in for Unity's BoxCollider2D (engine; not rebuilt): a box at transform.position + offset of the given size (scale not applied).
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 size_ = new Vector2(1f, 1f);

        public Vector2 size { get => size_; set => size_ = value; }

        public override Bounds bounds => enabled && gameObject.activeInHierarchy
            ? new Bounds(transform.position + (Vector3)offset, new Vector3(size_.x, size_.y, 0f))
            : new Bounds(Vector3.zero, Vector3.zero);
    }
}
