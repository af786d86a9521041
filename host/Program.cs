/*
 * Registers the code-built scenes, loads scene 0 and steps frames until the app quits or a time
 * limit passes. A background thread reads console commands, and the loop applies them between
 * frames.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        // The optional first argument is a limit in seconds, parsed with the invariant culture so
        // "2.5" works in any locale. Without it the limit is infinity, so only quitting ends the
        // loop.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.PositiveInfinity;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Thread input = new Thread(Commands.ReadConsole) { IsBackground = true };
        input.Start();
        Stopwatch clock = Stopwatch.StartNew();
        while (!Application.Quitting && Time.unscaledTime < seconds)
        {
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Commands.RunPending();
            Engine.RunFrame(dt);
            // The wait is how far Time.unscaledTime runs ahead of wall-clock time. For example,
            // 0.5 s against 480 ms elapsed sleeps 20 ms, and a negative gap skips the sleep.
            int wait = (int)(Time.unscaledTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
    }
}
