// Stand-in for Unity UI's IMeshModifier (outside library): a component that changes a Graphic's mesh as it is rebuilt.
namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }
}
