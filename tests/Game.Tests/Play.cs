using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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

    /// <summary>
    /// Runs frames, giving requests in flight real time to answer, until done (at most 10 s).
    /// </summary>
    public static void Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 10000)
        {
            Engine.RunFrame(1f / 60);
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Points the connection check (GAME_CONNECTION_URL) at a closed loopback port.
    /// </summary>
    public static void Offline()
    {
        new TimeServer(DateTime.UtcNow).Dispose();
    }
}

/// <summary>
/// The connection check's server on loopback, set as GAME_CONNECTION_URL: every request gets an
/// empty answer whose Date header is Date (UTC). Disposing it leaves a closed port: offline.
/// </summary>
public sealed class TimeServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    public DateTime Date;

    public TimeServer(DateTime date)
    {
        Date = date;
        listener.Start();
        Environment.SetEnvironmentVariable("GAME_CONNECTION_URL", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    await stream.ReadAsync(new byte[4096]);
                    await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + Date.ToString("r") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                }
                catch (IOException)
                {
                }
            }
        }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
