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

    /// <summary>A fresh game: no objects, no saved settings, the settings pointed at the server stand-in.</summary>
    public static void Boot()
    {
        if (server == null)
        {
            Port = GameServer.FreePort();
            server = new GameServer(Port, GameServer.DefaultRepliesDir());
            server.Start();
        }
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
        PlayerLoop.Reset();
        ObjectLoaderBase.objs.Clear();
        CommonObjects.allObjects.Clear();
        PointAt(Port);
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
