// Stand-in for Unity's SceneManagement.SceneManager (engine; not rebuilt): scenes are built by the host's registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static Scene GetActiveScene() => new Scene(PlayerLoop.activeScene);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            // The scene is built and activated before this returns, unlike Unity, which finishes
            // an async load in a later frame.
            PlayerLoop.LoadScene(sceneName, build);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData scene = PlayerLoop.loadedScenes.Find(s => s.name == sceneName);
            if (scene == null)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            PlayerLoop.UnloadScene(scene);
            return new AsyncOperation();
        }
    }
}
