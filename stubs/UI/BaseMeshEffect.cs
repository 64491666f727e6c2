// Stand-in for Unity UI's BaseMeshEffect (outside library; nothing is drawn): a mesh modifier beside a Graphic.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        private Graphic graphic_;

        protected Graphic graphic
        {
            get
            {
                if (graphic_ == null)
                {
                    graphic_ = GetComponent<Graphic>();
                }
                return graphic_;
            }
        }

        /// <summary>
        /// Here SetVerticesDirty rebuilds at once, so ModifyMesh runs during this call, not before
        /// Unity's next draw.
        /// </summary>
        protected override void OnEnable()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }

        protected override void OnDisable()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
