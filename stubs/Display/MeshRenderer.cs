// Stand-in for Unity's MeshRenderer (engine; nothing is drawn): a Renderer holding materials and sorting order.
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
    }
}
