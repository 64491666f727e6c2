// Stand-in for Unity's Material (engine asset; nothing is drawn): a blank placeholder.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }
    }
}
