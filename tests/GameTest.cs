// Each test builds the scene the start builds, with its own PlayerPrefs file, and drives it with the start's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    protected GameTest() { Start(); }

    // A start of the game: a fresh world with scene 0 and the test's prefs file.
    protected void Start()
    {
        // The statics a fresh process starts with, where the game keeps them across scene loads.
        Room.sequenceFromStart = true;
        GameController.cheatMode = false;
        LevelController.gamePaused = false;
        UnityEngine.Random.InitState(7);
        Host.Start(prefs);
    }

    protected string Run(params string[] lines)
    {
        string last = null;
        foreach (string line in lines) last = Host.Run(line) ?? last;
        return last;
    }

    protected static string Status() { return Host.Status(); }

    protected static T Find<T>(string path) where T : Component
    {
        GameObject go = GameObject.Find(path);
        Assert.NotNull(go);
        return go.GetComponent<T>();
    }

    public void Dispose() { if (File.Exists(prefs)) File.Delete(prefs); }
}
