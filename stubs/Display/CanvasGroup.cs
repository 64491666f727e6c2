// Stand-in for Unity's CanvasGroup (engine UI part; nothing is drawn): alpha and ignoreParentGroups, a change tells the UIBehaviours beneath.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float alpha_ = 1f;
        [SerializeField] private bool ignoreParentGroups_;

        public float alpha { get { return alpha_; } set { alpha_ = System.Math.Clamp(value, 0f, 1f); Changed(); } }
        public bool ignoreParentGroups { get { return ignoreParentGroups_; } set { ignoreParentGroups_ = value; Changed(); } }

        // As Unity: every UIBehaviour on this object and its children (recursively) hears OnCanvasGroupChanged.
        private void Changed()
        {
            Notify(transform);
        }

        private static void Notify(Transform t)
        {
            foreach (var c in t.GetComponents<UIBehaviour>()) c.CanvasGroupChanged();
            for (int i = 0; i < t.childCount; i++) Notify(t.GetChild(i));
        }
    }
}
