using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host does, on a fresh data folder.
/// </summary>
public static class Play
{
    public static string NewDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
        Engine.Reset();
        return folder;
    }

    public static void Frames(float seconds, float dt = 1f / 60)
    {
        for (float t = 0; t < seconds; t += dt)
        {
            Engine.RunFrame(dt);
        }
    }

    /// <summary>
    /// Starts from scene 0 and runs until the menu of scene 1 is set up.
    /// </summary>
    public static void Boot(Action<string> prepare = null)
    {
        string folder = NewDataFolder();
        prepare?.Invoke(folder);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frames(3.5f);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static void NoErrors()
    {
        Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));
    }
}
