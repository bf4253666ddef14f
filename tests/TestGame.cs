// Test helper: boots the game as the start does (the boot object on the engine stand-in's player loop)
// against the game server stand-in, run in-process on a free port.
using System;
using System.IO;
using GameServerStandIn;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    static GameServer server;
    public static int Port { get; private set; }

    /// <summary>
    /// A fresh game: no objects, no saved settings, the settings pointed at the server stand-in. Replies
    /// given as (file, JSON) pairs take the place of the stand-in's files of those names.
    /// </summary>
    public static void Boot(params (string file, string json)[] replies)
    {
        if (server == null)
        {
            Port = GameServer.FreePort();
            server = new GameServer(Port, GameServer.DefaultRepliesDir());
            server.Start();
        }
        int port = Port;
        if (replies.Length > 0)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (var r in replies) File.WriteAllText(Path.Combine(dir, r.file), r.json);
            port = GameServer.FreePort();
            new GameServer(port, dir, GameServer.DefaultRepliesDir()).Start();
        }
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
        PlayerLoop.Reset();
        ObjectLoaderBase.objs.Clear();
        CommonObjects.allObjects.Clear();
        PointAt(port);
        new GameObject("GameManager").AddComponent<GameManager>();
        PlayerLoop.Frame();
    }

    /// <summary>Points every server address of the settings at a port of this machine.</summary>
    public static void PointAt(int port)
    {
        var net = NetConfigManager.Inst;
        net.login_port = net.pay_port = net.chat_port = port.ToString();
    }

    public static void Wait(float seconds) { PlayerLoop.Wait(seconds); }

    /// <summary>From the start: the SDK sign-in and its login reply (the server list).</summary>
    public static void SignIn(params (string file, string json)[] replies)
    {
        Boot(replies);
        Wait(2);
    }

    /// <summary>From the start: sign in, choose server 1 and enter, through the notices and the loading screen.</summary>
    public static void EnterGame(params (string file, string json)[] replies)
    {
        SignIn(replies);
        var choose = Get<Login_ChooseServerVC>("chooseServer");
        choose.SetCurrentServer(1);
        choose.OnClick_ChooseServer();
        Wait(3);
    }

    /// <summary>The server stand-in's reply for a player who has not made a role yet.</summary>
    public static (string, string) NewPlayer()
    {
        string dir = Path.Combine(GameServer.DefaultRepliesDir(), "..", "new-player");
        return ("login_server.json", File.ReadAllText(Path.Combine(dir, "login_server.json")));
    }

    /// <summary>The player record of the server stand-in with texts replaced (a VIP level, a credited charge).</summary>
    public static (string, string) Record(params (string from, string to)[] changes)
    {
        string text = File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "login_server.json"));
        foreach (var c in changes)
        {
            Assert.Contains(c.from, text);
            text = text.Replace(c.from, c.to);
        }
        return ("login_server.json", text);
    }

    /// <summary>The text the message toast shows now.</summary>
    public static string Message()
    {
        return CommonObjects.Inst.message.Component.text.text;
    }

    /// <summary>Runs player-loop commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        var saved = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { foreach (var c in commands) PlayerLoop.Execute(c); }
        finally { Console.SetOut(saved); }
        return sw.ToString();
    }

    public static GameObject Find(string path) { return PlayerLoop.Find(path); }
    public static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }
}

/// <summary>A test that keeps the lines the game logs while it runs.</summary>
public abstract class LoggedTest : IDisposable
{
    protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
    readonly Action<LogType, string> listen;

    protected LoggedTest()
    {
        listen = (type, text) => log.Add(text);
        Debug.logged += listen;
    }

    public virtual void Dispose() { Debug.logged -= listen; }
}
