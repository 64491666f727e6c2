// Stand-in for Unity's Renderer (engine; nothing is drawn): enabled, sorting order and materials held as values.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        [SerializeField] private Material[] materials_ = new Material[0];

        public Material[] materials { get { return materials_; } set { materials_ = value ?? new Material[0]; } }
        public Material material
        {
            get { return materials_.Length > 0 ? materials_[0] : null; }
            set { if (materials_.Length == 0) materials_ = new Material[1]; materials_[0] = value; }
        }
    }
}
