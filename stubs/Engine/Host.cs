// Stand-in for the Unity player loop and its settings: the host program's handle on the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        private static string saveFolder = DefaultSaveFolder;
        private static string DefaultSaveFolder => Path.Combine(Directory.GetCurrentDirectory(), "save");

        // ---- settings ----

        // Application.persistentDataPath; PlayerPrefs lives in a file here.
        public static string SaveFolder
        {
            get => saveFolder;
            set
            {
                saveFolder = value;
                PlayerPrefs.Reload();
            }
        }

        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;

        // "host:port"; when set, every UnityWebRequest is sent there instead of the URL's host.
        public static string ServerAddress { get; set; }

        public static void SetSeed(int seed) => Random.InitState(seed);

        // Every printed line goes here.
        public static Action<string> Output { get; set; } = Console.WriteLine;

        // ---- registries ----

        public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;

        public static void RegisterPrefab(string path, Func<GameObject> build) => Resources.prefabBuilders[path] = build;

        // Synchronous additive load; it becomes the active scene if none is active.
        public static void LoadScene(string name)
        {
            if (!SceneManager.builders.TryGetValue(name, out Action build))
                throw new ArgumentException($"Scene '{name}' is not registered.");
            PlayerLoop.LoadScene(name, build);
        }

        // ---- frame loop ----

        public const float DeltaTime = 1f / 60f;

        public static void Step() => PlayerLoop.Step();

        public static void Run(float seconds)
        {
            double end = Time.timeAsDouble + seconds - 1e-6;
            while (Time.timeAsDouble < end) Step();
        }

        public static void ApplicationPause(bool paused) => PlayerLoop.Broadcast("OnApplicationPause", typeof(bool), paused);

        // For tests: back to the state at start (objects, scenes, registries, input, time, settings).
        public static void Reset()
        {
            PlayerLoop.Reset();
            SceneManager.builders.Clear();
            Resources.Reset();
            Input.Reset();
            Time.frameCount = 0;
            Time.levelLoadFrame = 0;
            EventSystems.EventSystem.current = null;
            Random.Reset();
            Platform = RuntimePlatform.WindowsPlayer;
            ServerAddress = null;
            Output = Console.WriteLine;
            SaveFolder = DefaultSaveFolder;
        }

        // ---- input ----

        public static void SetMouse(bool pressed, Vector3 position) => Input.Set(pressed, position);

        // Every live (non-asset, not destroyed) GameObject, in creation order.
        public static IEnumerable<GameObject> LiveObjects => PlayerLoop.LiveObjects;
    }
}
