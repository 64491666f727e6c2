// Stand-in for Unity's RectTransform (engine; not rebuilt): every transform here is one; anchors are not modelled.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        internal Vector2 sizeDelta_ = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get => sizeDelta_; set => sizeDelta_ = value; }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            sizeDelta_ = ((RectTransform)source).sizeDelta_;
        }
    }
}
