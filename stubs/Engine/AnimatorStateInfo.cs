// Stand-in for Unity's AnimatorStateInfo (engine; not rebuilt): passed to state behaviours; nothing reads it here.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }
}
