using System.Collections.Generic;
using System.IO;
using Game.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine, an empty save folder and the example's scenes and prefabs,
/// collecting what the game prints.
/// </summary>
public static class Play
{
    public static readonly List<string> Output = new List<string>();

    public static string Fresh(string save = null)
    {
        Host.Reset();
        save = save ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Host.SaveFolder = save;
        Host.SetSeed(1);
        Output.Clear();
        Host.Output = Output.Add;
        Boot.RegisterAll();
        return save;
    }

    public static GameData Data => Singleton<UserDataManager>.instance.gameData;
}
