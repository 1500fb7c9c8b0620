/*
 * Provides the scaffolding every test uses: a login server started once on a free loopback port,
 * and Game. Each Game starts the shared Host anew and runs typed command lines through it. Engine
 * output collects in that Game's Log. Lookups by name go to Host.Find and Engine.Objects, so they
 * see whichever run was started last. Because the server, Host, PlayerPrefs and the main camera
 * are static and shared, the assembly turns off parallel test runs.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The sign-in server stand-in on a free loopback port, shared by the tests.</summary>
public static class Server
{
    static LoginServer server;
    static int port;

    public static LoginServer Running
    {
        get
        {
            // The server is created on the first read, and every later read reuses it.
            if (server != null) return server;
            // Binding to port 0 lets the system pick a free port, which is read and released
            // before the server takes it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new LoginServer(port, Scenes.Version);
            server.Start();
            // Serve runs on a background thread so it neither blocks the tests nor keeps the
            // process alive.
            new Thread(server.Serve) { IsBackground = true }.Start();
            return server;
        }
    }

    public static string Hosts
    {
        get
        {
            // Reading Running first makes sure port has been set before it goes into the host map.
            var running = Running;
            return "www.game-login.example=127.0.0.1:" + port + ",8.8.8.8=127.0.0.1";
        }
    }
}

/// <summary>One run of the program as the README starts it: scene 0 loaded, typed commands.</summary>
public class Game
{
    public readonly StringBuilder Log = new StringBuilder();

    public Game(bool online = true)
    {
        Engine.Output = s => Log.AppendLine(s);
        // Puts the server's version back to the program's own, undoing any change an earlier test
        // made.
        Server.Running.Version = Scenes.Version;
        // Offline runs pass no host map.
        Host.Start(online ? Server.Hosts : null, null);
    }

    public static Game Level(int level)
    {
        var game = new Game(false);
        // Level runs offline and opens the level straight from the single-player tab.
        return game.Do("call \"UI Root\" OpenSingle", "click Level" + level + "Button");
    }

    public Game Do(params string[] lines)
    {
        // Lines run in order, each through Host.Run before the next; returning this lets calls
        // chain.
        foreach (var line in lines) Host.Run(line);
        return this;
    }

    public GameObject this[string name] { get { return Host.Find(name); } }
    public bool Shown(string name) { return Host.Find(name).activeSelf; }
    public T Get<T>(string name) where T : class { return Host.Find(name).GetComponent<T>(); }
    public string Text(string name) { return Get<UILabel>(name).text; }
    public int Count(string name) { return Engine.Objects.Count(o => o.name == name); }
    public MasterGUI Master { get { return Get<MasterGUI>("UI Root"); } }

    /// <summary>Chooses a menu item, moves the camera over x, and confirms the placement.</summary>
    public Game Place(string menu, string button, float x)
    {
        // The 0.1 second wait lets the ghost follow the camera before ConfirmPlacement runs.
        return Do("call \"UI Root\" " + menu, "click " + button, "set \"Main Camera\" position " + x + ",0.4,-10", "wait 0.1", "call \"UI Root\" ConfirmPlacement");
    }

    /// <summary>Logged in as the name, in a room with carol, the match started.</summary>
    public static Game Match(string name)
    {
        var game = new Game();
        // The name and the Registered flag are saved before the menu opens, so the multiplayer tab
        // finds a signed-in user.
        PlayerPrefs.SetString("MyUserName", name);
        PlayerPrefs.SetFloat("Registered", 1);
        return game.Do("call \"UI Root\" OpenMultiplayer", "type NewRoomName arena", "call \"UI Root\" MakeRoom",
            "as carol join arena", "wait 5", "call \"UI Root\" StartGameButton");
    }
}
