using System;
using System.Globalization;
using System.IO;
using Photon.Pun;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh at the start scene and plays it through the example's commands.</summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        Scenes.Open();
        Random.InitState(7);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.errors);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    protected static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>From the start scene into the map, offline (Battle) or online (Multiplayer), with no bots spawning.</summary>
    protected static Player_Move Enter(bool online = false)
    {
        Run(online ? "click scr_Start.btnMultiplayer" : "click scr_Start.btnBattle", "frames 4",
            online ? "click Connect_Lobby.BtnJoinRandom" : "click Connect_Lobby.BtnJoin_Offline", "frames 4");
        NetworkMoveBots.In.maxzom = 0;
        return One<Player_Move>();
    }

    /// <summary>A bot spawned by the master, started, then given its team and place.</summary>
    protected static AI_Move Bot(string team, Vector3 position)
    {
        var bot = PhotonNetwork.InstantiateSceneObject("AI01", position, Quaternion.identity, 0, new object[] { "bot" + team, 0 }).GetComponent<AI_Move>();
        Run("frames 1");
        bot.team = team;
        bot.transform.position = position;
        return bot;
    }

    /// <summary>A touch on the screen where the target is, for one frame.</summary>
    protected static void Touch(Component target)
    {
        Vector3 d = target.transform.position - Camera.main.transform.position;
        Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", 400 + d.x * 60, 300 + d.y * 60), "frames 1");
    }
}
