using UnityEngine;

namespace Game.Example
{
    /// <summary>
    /// The host's part at start: registers the scenes and prefabs, then boots the objects that live
    /// through every scene and loads the title.
    /// </summary>
    public static class Boot
    {
        /// <summary>Registers every scene and prefab builder with the engine stand-in.</summary>
        public static void RegisterAll()
        {
            Scenes.RegisterAll();
            Prefabs.RegisterAll();
        }

        /// <summary>
        /// The boot scene's work: the save (UserDataManager) and the scene changer (LoadingManager)
        /// from their prefabs, the push notification manager as a plain object kept through scene
        /// changes, then the title scene.
        /// </summary>
        public static void Start()
        {
            StartPersistent();
            Host.LoadScene(TitleScene.SCENE_NAME);
        }

        /// <summary>Start without the title: the persistent objects only (for loading another scene first).</summary>
        public static void StartPersistent()
        {
            var userData = Singleton<UserDataManager>.instance;
            var loading = Singleton<LoadingManager>.instance;
            var push = new GameObject("PushNotificationManager");
            push.AddComponent<PushNotificationManager>();
            Object.DontDestroyOnLoad(push);
        }
    }
}
