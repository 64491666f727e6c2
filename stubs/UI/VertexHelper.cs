// Stand-in for Unity UI's VertexHelper (outside library; nothing is drawn): the vertices and triangles a Graphic builds.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> verts_ = new List<UIVertex>();
        private readonly List<int> indices_ = new List<int>();

        public int currentVertCount { get { return verts_.Count; } }
        public int currentIndexCount { get { return indices_.Count; } }

        public void Clear()
        {
            verts_.Clear();
            indices_.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = verts_[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            verts_[i] = vertex;
        }

        public void AddVert(UIVertex v)
        {
            verts_.Add(v);
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            // Unity also stores a tangent and more UV channels per vertex; this UIVertex holds
            // only these four fields.
            verts_.Add(new UIVertex { position = position, color = color, uv0 = uv0, normal = new Vector3(0f, 0f, -1f) });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices_.Add(idx0);
            indices_.Add(idx1);
            indices_.Add(idx2);
        }
    }
}
