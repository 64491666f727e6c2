// Stand-in for Unity's GameObject (engine; not rebuilt): components, activation, hierarchy via its Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transform_;
        internal bool activeSelf_ = true;
        internal bool activeProcessed;   // Awake/OnEnable have run for the current active state
        internal bool isAsset;           // part of a prefab asset: never live
        internal bool deferred;          // created during a scene build / Instantiate: callbacks wait until it is done
        internal SceneData sceneRef;     // the scene of a root object (children use their root's)

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.RegisterGameObject(this);
            transform_ = (Transform)AddComponentInternal(typeof(RectTransform));
            PlayerLoop.UpdateActivation(this);
        }

        // For Instantiate: registration is done by the cloner.
        internal GameObject(bool unregistered) { }

        public Transform transform => transform_;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && (transform_.parent_ == null || transform_.parent_.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            PlayerLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentInternal(componentType);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        internal Component AddComponentInternal(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject_ = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
    }
}
