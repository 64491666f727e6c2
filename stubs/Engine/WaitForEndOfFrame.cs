// Stand-in for Unity's WaitForEndOfFrame (engine; not rebuilt): resumes at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
