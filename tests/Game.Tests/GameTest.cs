using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the example does, in a data folder of its own, and drives it with the
/// example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataFolder = NewFolder();
    protected readonly StringWriter Output = new StringWriter();
    protected Commands Commands;

    static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
    }

    /// <summary>A new data folder with the engine started on it, quiet, as a fresh install.</summary>
    public static string NewDataFolder()
    {
        string path = NewFolder();
        UnityHost.Log = null;
        UnityHost.Start(path);
        return path;
    }

    /// <summary>The address of a free port on 127.0.0.1, for a test's own listener.</summary>
    public static string LoopbackUrl()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    protected void Start()
    {
        UnityHost.Log = null;
        Host.Start(DataFolder);
        Commands = new Commands(Output);
        Run("wait 1");
    }

    /// <summary>Leaves as the app does and starts again on the same data.</summary>
    protected void Restart()
    {
        UnityHost.Quit();
        Start();
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    /// <summary>Runs frames until the condition holds, failing after the given game time.</summary>
    protected void WaitUntil(Func<bool> condition, float seconds = 120f)
    {
        for (float waited = 0f; !condition(); waited += 0.5f)
        {
            Assert.True(waited < seconds, "timed out");
            Run("wait 0.5");
        }
    }

    protected static MenuScreen Screen(string name)
    {
        return GameManager.MenuSystem.GetScreen(name);
    }

    protected static bool IsUp(string screen)
    {
        return Screen(screen).gameObject.activeInHierarchy;
    }

    public void Dispose()
    {
        Assert.Empty(UnityHost.Exceptions);
    }
}
