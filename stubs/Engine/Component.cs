// Stand-in for Unity's Component (engine; not rebuilt).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject => gameObject_;
        public Transform transform => gameObject_.transform_;

        public override string name
        {
            get => gameObject_ != null ? gameObject_.name : base.name;
            set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; }
        }

        public T GetComponent<T>() => gameObject_.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject_.GetComponent(type);
        public T[] GetComponents<T>() => gameObject_.GetComponents<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => transform.GetComponentsInParent<T>(includeInactive);

        // Engine state copied by Instantiate (fields of engine classes are not copied field by field).
        internal virtual void CopyEngineState(Component source, Cloner cloner) { }
    }
}
