// Stand-in for Unity's YieldInstruction (engine; not rebuilt).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
