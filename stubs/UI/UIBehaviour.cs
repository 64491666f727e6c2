// Stand-in for Unity UI's UIBehaviour (outside library; nothing is drawn): the base of UI components with their overridable messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnTransformParentChanged() { }

        // Lets CanvasGroup deliver OnCanvasGroupChanged.
        internal void CanvasGroupChanged()
        {
            OnCanvasGroupChanged();
        }
    }
}
