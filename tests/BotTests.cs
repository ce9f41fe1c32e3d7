/*
 * Drives bots through the shared Play harness. Each test enters a match, which sets maxzom to 0 so
 * no bot spawns on its own, then places bots with Bot and advances whole frames with Run. It then
 * reads bot fields, navigation destinations, the kill log or Photon streams. Some tests make an
 * added player Eve the master, so the local side acts as a client. Play seeds Random with 7 before
 * every test, and fixed expectations such as the team strings rely on that seed.
 */
using System.Globalization;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Bots: spawning, wandering, hunting, dying, and what is sent over the network.</summary>
public class BotTests : Play
{
    [Theory]
    [InlineData(false, "BBBBWVBVWWWBVVB")]
    [InlineData(true, "BBBBWVBVWBBBBBB")]
    public void TheMasterSpawnsBotsUpToMaxzomWithTeamsByCount(bool online, string teams)
    {
        Enter(online);
        // This is set after Enter has zeroed maxzom; 450 frames then let the master fill up to 15
        // bots, and the count assert checks that it stops there.
        NetworkMoveBots.In.maxzom = 15;
        Run("frames 450");
        var bots = GameObject.FindGameObjectsWithTag("AI").Select(b => b.GetComponent<AI_Move>());
        // Team letters are read in tag-search order; offline and online agree on the first nine
        // bots, and online gives B for the last six.
        Assert.Equal(teams, string.Concat(bots.Select(b => b.team)));
        Assert.Equal(15, NetworkMoveBots.In.bots.Count);
    }

    [Fact]
    public void BotsWalkTowardAPointNearARandomNode()
    {
        Enter();
        AI_Move bot = Bot("B", new Vector3(10, 10, 0));
        Run("frames 50");
        Vector2 goal = bot.GetComponent<NavMeshAgent2D>().destination;
        // The destination must lie within 2 units of some node, not necessarily on the node
        // itself.
        Assert.Contains(UI_Player.In.obj_Node, n => Vector2.Distance(n.transform.position, goal) <= 2);
        float before = Vector2.Distance(bot.transform.position, goal);
        Run("frames 50");
        // The gap shrinks by 3.5 over 50 frames, floored at zero on arrival and compared to one
        // decimal place: a gap of 10 becomes 6.5, and a gap of 2 becomes 0.
        Assert.Equal(System.Math.Max(0, before - 3.5f), Vector2.Distance(bot.transform.position, goal), 1);
    }

    [Theory]
    [InlineData("B", 0, "dead")]
    [InlineData("W", -1, "dead")]
    [InlineData("V", 0, "stunned")]
    [InlineData("W", 0, "self")]
    public void BotsHuntEveryTenSecondsByTeam(string preyTeam, int preyHero, string outcome)
    {
        Enter();
        AI_Move hunter = Bot("V", new Vector3(20, 10, 0));
        AI_Move prey = Bot(preyTeam, new Vector3(21, 10, 0));
        prey.int_hero = preyHero;
        Run("frames 49");
        bool dead = prey.anim.GetBool("_dead");
        // By row, a B prey dies, a W prey with hero -1 dies and gives the hunter one point, a V
        // prey is stunned, and a W prey with hero 0 stuns the hunter instead; stunned means a
        // Time_Stun above 4.
        Assert.Equal(outcome == "dead", dead);
        Assert.Equal(outcome == "stunned", !dead && prey.Time_Stun > 4);
        Assert.Equal(outcome == "self", hunter.Time_Stun > 4);
        Assert.Equal(preyHero < 0 ? 1 : 0, hunter.score);
    }

    [Fact]
    public void OnlyTheBotsOwnerHunts()
    {
        Enter(online: true);
        AI_Move hunter = Bot("V", new Vector3(20, 10, 0));
        AI_Move prey = Bot("B", new Vector3(21, 10, 0));
        hunter.vac3Target = hunter.transform.position;
        // Once Eve is master this side no longer owns the scene bots, so its hunter must neither
        // kill nor score.
        PhotonNetwork.SetMasterClient(PhotonCloud.AddPlayer("Eve"));
        Run("frames 49");
        Assert.False(prey.anim.GetBool("_dead"));
        Assert.Equal(0, hunter.score);
    }

    [Fact]
    public void AKilledMonsterBotIsLoggedAndRespawnsOnlyOnTheNavmesh()
    {
        Player_Move player = Enter();
        AI_Move bot = Bot("V", new Vector3(20, 10, 0));
        bot.score = 3;
        // Area 0 now spans x from -40 to 0 and y from -25 to 25, so a respawn with x below 0 shows
        // the bot was placed inside it.
        NavMesh.areas[0] = new Rect(-40, -25, 40, 50);
        bot.photonView.RPC("a_atk", RpcTarget.All, player.photonView.ViewID);
        Assert.True(bot.anim.GetBool("_dead"));
        Assert.Equal(1, UI_Player.In.panel_log.childCount);
        // After 252 frames the bot is alive again, and its score of 3 is reset to 0.
        Run("frames 252");
        Assert.False(bot.anim.GetBool("_dead"));
        Assert.True(bot.transform.position.x < 0);
        Assert.Equal(0, bot.score);
    }

    [Fact]
    public void BotPositionsArePackedAndOnAClientOnlyFarBotsAreMoved()
    {
        Enter(online: true);
        var spots = new[] { new Vector3(-3.5f, 12, 0), Vector3.zero, new Vector3(27.3f, -0.4f, 0) };
        var bots = spots.Select(s => Bot("B", s)).ToList();
        Run("frames 50");
        for (int i = 0; i < 3; i++)
        {
            bots[i].transform.position = spots[i];
        }
        NetworkMoveBots master = NetworkMoveBots.In;
        CultureInfo culture = CultureInfo.CurrentCulture;
        // This culture writes decimals with a comma, so any culture-dependent formatting would
        // break the round trip of -3.5, -0.4 and 27.3.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        var sent = new PhotonStream(true, null);
        master.OnPhotonSerializeView(sent, new PhotonMessageInfo());
        Assert.True((bool)sent.ToArray()[0]);

        // A second NetworkMoveBots plays the client: it shares the master's bot list and old
        // positions, then reads the master's packet.
        var client = new GameObject("client").AddComponent<NetworkMoveBots>();
        client.bots.AddRange(master.bots);
        client.new_pos.AddRange(master.new_pos);
        client.OnPhotonSerializeView(new PhotonStream(false, sent.ToArray()), new PhotonMessageInfo());
        Assert.Equal(spots, client.new_pos);
        CultureInfo.CurrentCulture = culture;

        // As a client, bot 0, 6 units off its received spot, is snapped back within one frame,
        // while bot 1, only 1 unit off, is left where it moved.
        PhotonNetwork.SetMasterClient(PhotonCloud.AddPlayer("Eve"));
        bots[0].transform.position = spots[0] + new Vector3(6, 0, 0);
        bots[1].transform.position = spots[1] + new Vector3(1, 0, 0);
        Run("frames 1");
        Assert.Equal(spots[0], bots[0].transform.position);
        Assert.True(Vector2.Distance(spots[1], bots[1].transform.position) > 0.9f);
    }

    [Fact]
    public void PlayerAndBotStateIsStreamed()
    {
        Player_Move player = Enter();
        AI_Move source = Bot("W", new Vector3(5, 5, 0)), copy = Bot("B", Vector3.zero);
        source.int_hero = -1;
        source.vac3Target = new Vector3(1, 2, 0);
        var stream = new PhotonStream(true, null);
        source.OnPhotonSerializeView(stream, new PhotonMessageInfo());
        copy.OnPhotonSerializeView(new PhotonStream(false, stream.ToArray()), new PhotonMessageInfo());
        // A bot streams team, int_hero and vac3Target, and the copy takes all three, its own B
        // team replaced by W.
        Assert.Equal(("W", -1, source.vac3Target), (copy.team, copy.int_hero, copy.vac3Target));

        player.int_hero = 2;
        stream = new PhotonStream(true, null);
        player.OnPhotonSerializeView(stream, new PhotonMessageInfo());
        // A player's packet holds exactly its team and int_hero; W is the team the lobby stores on
        // a first run.
        Assert.Equal(new object[] { "W", 2 }, stream.ToArray());
    }
}
