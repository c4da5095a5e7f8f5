using System;
using System.IO;
using System.Linq;
using Localization;
using UnityEngine;
using Xunit;

// The game keeps its managers in static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Brings up what the host would: a fresh persistent folder, the repository root as the working
/// directory, and the database and localization singletons.
/// </summary>
public static class Support
{
    public static readonly string Root = FindRoot();

    private static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.slnx")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }

    /// <summary>
    /// Clears every object, points persistentDataPath at a new temporary folder and adds the
    /// DatabaseManager and LocalizationManager as the first scene objects.
    /// </summary>
    public static void Start()
    {
        string persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(persistent);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
        Restart();
    }

    /// <summary>
    /// A new session on the same persistent folder: every object is cleared, the random numbers
    /// start again from a fixed seed (so each test plays the same customers, bids and papers) and
    /// the first scene objects are added again.
    /// </summary>
    public static void Restart()
    {
        UnityStandIn.Engine.Reset();
        UnityEngine.Random.InitState(7);
        Directory.SetCurrentDirectory(Root);
        new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
        new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
    }

    /// <summary>
    /// The host's `add TYPE[,COMPONENT...] [field=value ...]`: a root object wired as a scene would;
    /// answers its first component.
    /// </summary>
    public static Component Add(string spec, params string[] assignments)
    {
        Host.Scene.Add(spec, assignments.ToList());
        return UnityStandIn.Engine.FindAll(Host.Scene.FindType(spec.Split(',')[0], typeof(Component))).Last();
    }

    /// <summary>
    /// The host's `prefab TYPE FIELD COMPONENT[,COMPONENT...]`.
    /// </summary>
    public static void Prefab(Component target, string field, string spec, params string[] assignments)
    {
        Host.Scene.Prefab(target, field, spec, assignments.ToList());
    }

    /// <summary>
    /// A new game built as GameSimulatorTest builds one, on the shipped data.
    /// </summary>
    public static Game NewGame(DifficultyLevel difficulty = DifficultyLevel.NORMAL, string nickname = "Tester")
    {
        var avatar = DatabaseManager.Instance.DataService.GetAvatar(1);
        var player = new Player(nickname, avatar.Charisma, avatar.Competence, avatar.Insight, avatar.Luck, avatar.Reputation, avatar.Id);
        var game = new Game(player, new Shop(DatabaseManager.Instance.DataService.GetStartingShop()), difficulty);
        game.AssignStartingItems();
        return game;
    }
}
