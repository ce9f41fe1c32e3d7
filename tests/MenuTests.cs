using admob;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Start screen, lobby, entering and leaving a match.</summary>
public class MenuTests : Play
{
    [Fact]
    public void StartScreenStartsAdsThenOpensTheLobbyOfflineAfterTwoSeconds()
    {
        // At frame 100 the start scene is still up and ads have started; one frame later the lobby
        // opens in offline mode.
        Run("frames 100");
        Assert.Equal("rm_start", Engine.scene);
        Assert.Contains("AdMob: started", output.ToString());
        Run("frames 1");
        Assert.Equal("rm_name", Engine.scene);
        Assert.True(PhotonNetwork.OfflineMode);
    }

    [Theory]
    [InlineData("btnBattle", true)]
    [InlineData("btnMultiplayer", false)]
    public void StartButtonsPickTheMode(string button, bool offline)
    {
        // Battle plays offline and Multiplayer online; either way the lobby opens one frame later.
        Run("click scr_Start." + button, "frames 1");
        Assert.Equal("rm_name", Engine.scene);
        Assert.Equal(offline, PhotonNetwork.OfflineMode);
    }

    [Fact]
    public void LobbyGivesFirstRunDefaultsAndKeepsTheNameAndTeamChosen()
    {
        Run("click scr_Start.btnBattle", "frames 2");
        var lobby = One<Connect_Lobby>();
        // A first run stores a name of gust plus three or four digits and the team W, with
        // img_wolf lit yellow.
        Assert.Matches("^gust[0-9]{3,4}$", lobby.inputName.text);
        Assert.Equal("W", PlayerPrefs.GetString("team"));
        Assert.Equal(Color.yellow, lobby.img_wolf.color);
        // Typing a name and picking V store both, and move the yellow from img_wolf to img_vam.
        Run("type Alice", "click Connect_Lobby.select_team V");
        Assert.Equal("Alice", PlayerPrefs.GetString("name"));
        Assert.Equal("V", PlayerPrefs.GetString("team"));
        Assert.Equal(Color.yellow, lobby.img_vam.color);
        Assert.Equal(Color.white, lobby.img_wolf.color);
    }

    [Theory]
    [InlineData("X", "Bob", "V")]
    [InlineData(null, "gust", "W")]
    public void LobbyNormalisesTheStoredTeamAndResetsBothKeysWhenOneIsMissing(string team, string name, string expectedTeam)
    {
        // An unknown stored team X becomes V while the name Bob is kept; with no team key both
        // keys are reset, so the name starts with gust again and the team is W.
        PlayerPrefs.SetString("name", "Bob");
        if (team != null)
        {
            PlayerPrefs.SetString("team", team);
        }
        Run("click scr_Start.btnBattle", "frames 2");
        Assert.StartsWith(name, PlayerPrefs.GetString("name"));
        Assert.Equal(expectedTeam, PlayerPrefs.GetString("team"));
    }

    [Fact]
    public void LobbyOnlineConnectsAndJoinsTheLobby()
    {
        Run("click scr_Start.btnMultiplayer", "frames 2");
        var lobby = One<Connect_Lobby>();
        // Online, the connecting text shows the client state; three frames later it reads
        // JoinedLobby and the panel is hidden.
        Assert.True(lobby.panel_connecting.active);
        Assert.Equal("ConnectingToMasterServer", lobby.txt_connecying.text);
        Run("frames 3");
        Assert.Equal("JoinedLobby", lobby.txt_connecying.text);
        Assert.False(lobby.panel_connecting.active);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void JoiningAMatchLoadsTheMapWithOnePlayerOnANode(bool online)
    {
        Player_Move player = Enter(online);
        Assert.Equal("rm_map1", Engine.scene);
        Assert.Single(Object.FindObjectsOfType<Player_Move>());
        // The single player appears within 2 units of one of the map's nodes.
        Assert.Contains(UI_Player.In.obj_Node, n => Vector2.Distance(n.transform.position, player.transform.position) <= 2);
    }

    [Fact]
    public void OnJoinedRoom2SpawnsAtTheOrigin()
    {
        Enter();
        // Calling OnJoinedRoom2 directly adds a player at the origin.
        Run("click Connect_Game.OnJoinedRoom2");
        Assert.Contains(Object.FindObjectsOfType<Player_Move>(), p => p.transform.position == Vector3.zero);
    }

    [Fact]
    public void ExitRemovesThePlayerShowsAnInterstitialEveryOtherExitAndReturnsToTheLobby()
    {
        Run("click scr_Start.btnBattle", "frames 4");
        for (int exit = 1; exit <= 3; exit++)
        {
            // Each round joins offline, exits and waits 50 frames for the lobby. The stub's
            // interstitial is ready after the first two exits and not after the third, whose show
            // consumed it, as the printed line confirms.
            Run("click Connect_Lobby.BtnJoin_Offline", "frames 4", "click Connect_Game.btnExit", "frames 1");
            Assert.Null(One<Player_Move>());
            Run("frames 50");
            Assert.Equal("rm_name", Engine.scene);
            Assert.Equal(exit < 3, Admob.Instance().isInterstitialReady());
        }
        Assert.Contains("AdMob: interstitial shown", output.ToString());
    }

    [Fact]
    public void ExitHandsTheMasterRoleToTheNextPlayer()
    {
        Enter(online: true);
        PhotonCloud.AddPlayer("Eve");
        // With Eve in the room, the exiting master gives up the role.
        Run("click Connect_Game.btnExit");
        Assert.False(PhotonNetwork.IsMasterClient);
    }

    [Fact]
    public void ADroppedConnectionReturnsToTheLobby()
    {
        Enter(online: true);
        // A dropped connection alone brings the lobby back within one frame.
        Run("disconnect", "frames 1");
        Assert.Equal("rm_name", Engine.scene);
    }
}
