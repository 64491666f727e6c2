// Stand-in for Unity's AsyncOperation (engine; not rebuilt): operations here finish at once.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }
}
