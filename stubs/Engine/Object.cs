// Stand-in for Unity's UnityEngine.Object (engine; not rebuilt): name, Unity's null, Destroy, Instantiate, FindObjectOfType.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string name_ = "";
        internal bool destroyed;
        internal bool destroyPending;

        public virtual string name
        {
            get => name_;
            set => name_ = value;
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        // Unity's null: a destroyed object equals null and converts to false.
        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        /// <summary>
        /// Unity hashes by instance ID; this stub has no instance IDs and uses the default
        /// reference hash.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        // Destruction at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            PlayerLoop.DontDestroyOnLoad(go);
        }

        /// <summary>
        /// Only the plain and the position and rotation forms of Instantiate exist here; none takes
        /// a parent Transform.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
            => (T)Cloner.Instantiate(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Instantiate(original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in PlayerLoop.LiveObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
    }
}
