// Stand-in for Unity's SceneManagement.Scene (engine; not rebuilt).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
    }
}
