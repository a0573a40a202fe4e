using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The player and the server stand-in in-process, with fresh state and a temporary data folder.</summary>
public sealed class Session : IDisposable
{
    public readonly GameServer Server = new GameServer();
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    public readonly string Url;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Session()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port);
        Console.SetOut(output);
        ReadyCardAndAllCard.AllCardPaixu.Clear();
        Url = $"http://127.0.0.1:{port}/studentpic/";
        Player.Start(Url, Data);
    }

    public string Login(string name, string password = "pw") =>
        Run("click Camera openLoginWindow", "type Username " + name, "type Password " + password, "click Camera LoginButton", "wait 1");

    /// <summary>alice, with her monsters, logged in; bob, with his, there to meet.</summary>
    public static Session Alice(out GameServer.Player me, string[] mine, params string[] bobs)
    {
        var s = new Session();
        me = s.Add("alice", mine);
        if (bobs.Length > 0) s.Add("bob", bobs);
        s.Login("alice");
        return s;
    }

    /// <summary>Adds a player, with these monsters, on the server.</summary>
    public GameServer.Player Add(string name, params string[] monsters)
    {
        Server.Handle("register", new Dictionary<string, string> { ["UserName"] = name, ["UserPassword"] = "pw" });
        var p = Server.Players.Last();
        foreach (var m in monsters) Server.Handle("qrcode", new Dictionary<string, string> { ["qrcode"] = m, ["UserID"] = p.UserID.ToString() });
        return p;
    }

    /// <summary>From the menu: a random match, then the lineup scene.</summary>
    public void ToPaixu() => Run("click Camera GoHeroPX", "wait 9");

    /// <summary>From the menu: these cards docked in the lineup, then the battle.</summary>
    public void ToBattle(params string[] cards)
    {
        ToPaixu();
        foreach (var c in cards) Run("press " + c, "release " + c);
        Run("click ScrollView GoWar", "wait 0.2");
    }

    /// <summary>Runs player commands; returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var line in lines) Player.Execute(line);
        return output.ToString().Substring(from);
    }

    public static string Text(string path) =>
        Player.Find(path).GetComponent<InputField>()?.text ?? Player.Find(path).GetComponent<Text>().text;
    public static bool Shown(string path) => Player.Find(path) is GameObject o && o.activeInHierarchy;
    public string SavedPath(string name) => Path.Combine(Data, "StreamingAssets", name);
    public string File(string name) => System.IO.File.ReadAllText(SavedPath(name));

    public void Dispose()
    {
        Console.SetOut(console);
        Server.Stop();
        Directory.Delete(Data, true);
    }
}
