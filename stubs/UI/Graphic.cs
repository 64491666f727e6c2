// Stand-in for Unity UI's Graphic (outside library; nothing is drawn): color, and a mesh rebuild that runs the mesh modifiers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color color_ = Color.white;

        public virtual Color color { get { return color_; } set { color_ = value; SetVerticesDirty(); } }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        // Unity rebuilds before the next draw; here the rebuild is at once: a quad of the rect, then
        // ModifyMesh on each IMeshModifier of this object.
        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
            {
                return;
            }
            var vh = new VertexHelper();
            Vector2 size = rectTransform != null ? rectTransform.sizeDelta : new Vector2(0f, 0f);
            float w = size.x / 2f, h = size.y / 2f;
            Color32 c = color_;
            vh.AddVert(new Vector3(-w, -h, 0f), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(-w, h, 0f), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(w, h, 0f), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(w, -h, 0f), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
            foreach (var m in GetComponents<Component>())
            {
                var modifier = m as IMeshModifier;
                if (modifier != null)
                {
                    modifier.ModifyMesh(vh);
                }
            }
        }
    }
}
