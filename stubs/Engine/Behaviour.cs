// Stand-in for Unity's Behaviour (engine; not rebuilt): enabled, with OnEnable/OnDisable on change.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        internal bool awoken;
        internal bool enableCalled;

        public bool enabled
        {
            get => enabled_;
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                PlayerLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabled_ && !destroyed && gameObject_ != null && gameObject_.activeInHierarchy && enableCalled;

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            enabled_ = ((Behaviour)source).enabled_;
        }
    }
}
