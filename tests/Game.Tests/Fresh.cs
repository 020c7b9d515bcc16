using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and an empty save folder of its own, with the game's server
// started on a free port of this machine, as the host starts it.
public abstract class Fresh : IDisposable
{
    protected Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port);
        free.Stop();
        GameServer.start(CMirotraApiManager.server_url);
        Engine.reset();
    }

    public void Dispose() { GameServer.stop(); }

    protected static CUser user { get { return CSingleton<CUserManager>.Instance.owner; } }

    /// Host commands, as typed; what they print.
    protected static string run(params string[] lines)
    {
        return string.Concat(lines.Select(HostCommands.run));
    }

    /// A start of the program, as the host does it, past the tutorial to the main screen.
    protected static string start()
    {
        Engine.reset();
        GameScene.load();
        return run("wait 10", "click tutorial/button_skip", "show");
    }

    /// A new user with the tables loaded, as the start does before the UI.
    protected static void load_data()
    {
        user.initialize(CSingleton<CSaveFileManager>.Instance.load());
        CSingletonMonobehaviour<CTableManager>.Instance.initialize();
    }
}
