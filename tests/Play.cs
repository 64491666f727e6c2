using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine, an empty save folder and the example's scenes and prefabs,
/// collecting what the game prints; commands are typed as in the example.
/// </summary>
public static class Play
{
    public static readonly List<string> Output = new List<string>();
    private static Player player_;

    public static string Fresh(string save = null)
    {
        Host.Reset();
        save = save ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Host.SaveFolder = save;
        Host.SetSeed(1);
        Output.Clear();
        Host.Output = Output.Add;
        Boot.RegisterAll();
        player_ = new Player();
        return save;
    }

    /// <summary>Boots and opens a scene straight away, after the save is set up; prints the screen.</summary>
    public static void Open(string scene, Action<GameData> setup = null)
    {
        Boot.StartPersistent();
        setup?.Invoke(Data);
        Host.LoadScene(scene);
        Host.Run(1f);
        player_.PrintChanges();
    }

    /// <summary>Home for a player past the tutorial, its hints seen.</summary>
    public static void Home(Action<GameData> setup = null)
    {
        Open(HomeScene.SCENE_NAME, data =>
        {
            data.scoreData.loop = 1;
            for (int i = 0; i < data.tutorialList.Length; i++) data.tutorialList[i] = 1;
            setup?.Invoke(data);
        });
    }

    /// <summary>Types the commands, one a line, and returns what they printed.</summary>
    public static string Do(params string[] commands)
    {
        int from = Output.Count;
        foreach (string command in commands) player_.Execute(command);
        return string.Join("\n", Output.Skip(from));
    }

    /// <summary>Everything printed since the test began.</summary>
    public static string Shown => string.Join("\n", Output);

    public static GameData Data => Singleton<UserDataManager>.instance.gameData;

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
