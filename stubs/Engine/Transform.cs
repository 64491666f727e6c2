// Stand-in for Unity's Transform (engine; not rebuilt): local position/rotation/scale and the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition_;
        internal Quaternion localRotation_ = Quaternion.identity;
        internal Vector3 localScale_ = Vector3.one;

        // World position: the parent's position + localPosition (parent rotation and scale are not applied).
        public Vector3 position
        {
            get => parent_ == null ? localPosition_ : parent_.position + localPosition_;
            set => localPosition_ = parent_ == null ? value : value - parent_.position;
        }

        public Vector3 localPosition { get => localPosition_; set => localPosition_ = value; }
        public Vector3 localScale { get => localScale_; set => localScale_ = value; }

        public Quaternion rotation
        {
            get => parent_ == null ? localRotation_ : parent_.rotation * localRotation_;
            set
            {
                Quaternion p = parent_ == null ? Quaternion.identity : parent_.rotation;
                localRotation_ = new Quaternion(-p.x, -p.y, -p.z, p.w) * value;
            }
        }

        public Transform parent
        {
            get => parent_;
            set => SetParent(value, true);
        }

        internal Transform root => parent_ == null ? this : parent_.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parent_) return;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            SceneData oldScene = root.gameObject_.sceneRef;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            // A root object holds its scene; one becoming a root stays in the scene it was in.
            gameObject_.sceneRef = p == null ? oldScene : null;
            // World scale is not kept, unlike Unity, which also adjusts localScale when
            // worldPositionStays is true.
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
            }
            PlayerLoop.ParentChanged(this);
        }

        /// <summary>
        /// A root object gives 0 here, unlike Unity, which gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => parent_ == null ? 0 : parent_.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // On a root object this does nothing, unlike Unity, which reorders the scene's root
            // objects.
            if (parent_ == null) return;
            parent_.children.Remove(this);
            parent_.children.Insert(Math.Clamp(index, 0, parent_.children.Count), this);
        }

        // Active objects only, as Unity's default.
        public new T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = this; t != null; t = t.parent_)
                if (includeInactive || t.gameObject_.activeInHierarchy) list.AddRange(t.gameObject_.GetComponents<T>());
            return list.ToArray();
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            var s = (Transform)source;
            localPosition_ = s.localPosition_;
            localRotation_ = s.localRotation_;
            localScale_ = s.localScale_;
        }
    }
}
