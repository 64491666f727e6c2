// Stand-in for Unity's SceneManagement.LoadSceneMode (engine; not rebuilt).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive = 1,
    }
}
