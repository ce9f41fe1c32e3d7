/*
 * Checks the player through the Play harness. Axis, stick and button commands steer it, and Touch
 * turns a character's offset from the camera into a screen touch, 60 pixels per unit around 400,
 * 300, that locks the character as follow_kill. Key Space or F then acts on the locked target.
 * Assertions read player and bot fields, animator flags and the UI_Player HUD. Most tests first
 * set Time_Block to 0 so that the cooldown measured in NothingHappensOutOfRangeOrDuringTheCooldown
 * does not hold the action back.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The player: moving, locking, attacking, eating, hunger, being killed and the HUD.</summary>
public class PlayerTests : Play
{
    [Fact]
    public void AxesMoveAndTurnThePlayerWithinTheMapAndTheCameraFollows()
    {
        Player_Move player = Enter();
        Vector3 start = player.transform.position;
        Run("axis -1 0", "frames 50");
        // Axis -1 for 50 frames moves the player 5 units left, to one decimal place, and mirrors
        // it with a localScale.x of -1.
        Assert.Equal(start.x - 5, player.transform.position.x, 1);
        Assert.Equal(-1, player.transform.localScale.x);
        Run("axis 1 0", "frames 1");
        Assert.Equal(1, player.transform.localScale.x);
        // Started 0.05 short of x 40 and pushed right, the player stops at exactly 40, and the
        // camera ends on it.
        player.transform.position = new Vector3(39.95f, 0, 0);
        Run("frames 5", "axis 0 0", "frames 100");
        Assert.Equal(40, player.transform.position.x);
        Assert.Equal(40, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void TouchLocksATargetAndBrightensTheButtonsWhileInRange()
    {
        Player_Move player = Enter();
        AI_Move bot = Bot("V", player.transform.position + new Vector3(3, 0, 0));
        Touch(bot);
        Assert.Equal(bot.transform, player.follow_kill);
        Assert.True(bot.obj_lock.active);
        bot.transform.position = player.transform.position + new Vector3(6, 0, 0);
        Run("frames 1");
        // At 6 units the attack button dims to an alpha of 100/255; back at 3 units the eat button
        // is fully opaque.
        Assert.Equal(100 / 255f, UI_Player.In.atk1.color.a, 3);
        bot.transform.position = player.transform.position + new Vector3(3, 0, 0);
        Run("frames 1");
        Assert.Equal(1, UI_Player.In.m_eat2.color.a);

        // The nearest character in the touched box wins, whatever comes after it; never oneself.
        AI_Move farther = Bot("B", bot.transform.position + new Vector3(1.5f, 0, 0));
        Touch(bot);
        Assert.Equal(bot.transform, player.follow_kill);
        Assert.False(farther.obj_lock.active);
        bot.transform.position = player.transform.position + new Vector3(2, 0, 0);
        // With the bot 2 units away, touching the player keeps the bot locked and never lights the
        // player's own marker.
        Touch(player);
        Assert.Equal(bot.transform, player.follow_kill);
        Assert.False(player.obj_lock.active);
    }

    [Theory]
    [InlineData("Space", "V", true, false, false, 1)]
    [InlineData("Space", "W", false, true, true, 0)]
    [InlineData("F", "B", true, false, false, 0)]
    [InlineData("F", "W", false, true, false, 0)]
    [InlineData("F", "V", false, false, true, 0)]
    public void AttackAndEatFollowTheTeams(string key, string team, bool dead, bool targetStunned, bool selfStunned, int score)
    {
        Player_Move player = Enter();
        player.Time_Block = 0;
        AI_Move bot = Bot(team, player.transform.position + new Vector3(2, 0, 0));
        Touch(bot);
        Run("key " + key, "frames 1");
        Assert.Equal(dead, bot.anim.GetBool("_dead"));
        Assert.Equal(targetStunned, !dead && bot.Time_Stun > 4);
        Assert.Equal(selfStunned, player.Time_Stun > 4);
        Assert.Equal(score, player.score);
        Assert.Equal(score == 1 ? "KILL:1" : "", UI_Player.In.score_player.text);
        Assert.False(bot.obj_lock.active);
    }

    [Fact]
    public void NothingHappensOutOfRangeOrDuringTheCooldown()
    {
        Player_Move player = Enter();
        player.Time_Block = 0;
        AI_Move bot = Bot("V", player.transform.position + new Vector3(2, 0, 0));
        Touch(bot);
        // At 6 units nothing happens; back at 2 units, a Time_Block of 0.3 still blocks until 15
        // more frames run it out.
        bot.transform.position = player.transform.position + new Vector3(6, 0, 0);
        Run("key Space", "frames 1");
        Assert.False(bot.anim.GetBool("_dead"));
        bot.transform.position = player.transform.position + new Vector3(2, 0, 0);
        player.Time_Block = 0.3f;
        Run("key Space", "frames 1");
        Assert.False(bot.anim.GetBool("_dead"));
        Run("frames 15", "key Space", "frames 1");
        Assert.True(bot.anim.GetBool("_dead"));
        // A landed attack sets the cooldown above 6.9.
        Assert.True(player.Time_Block > 6.9f);
    }

    [Fact]
    public void HungerTurnsThePlayerIntoItsMonsterAndEatingAHumanTurnsItBack()
    {
        Player_Move player = Enter();
        player._eat = 1;
        // With _eat at 1, after 51 frames the head sprite is wolf0_head.
        Run("frames 51");
        Assert.Equal("wolf0_head", player.s_head.sprite.name);
        player.Time_Block = 0;
        AI_Move human = Bot("B", player.transform.position + new Vector3(2, 0, 0));
        Touch(human);
        Run("key F", "frames 1");
        // Eating a B bot refills _eat to _eatmax, and 50 frames later the head is a human one
        // again.
        Assert.Equal(player._eatmax, player._eat);
        Run("frames 50");
        Assert.StartsWith("human", player.s_head.sprite.name);
    }

    [Fact]
    public void TheHintPointsToAnEnemyAndTurnsRedWhenClose()
    {
        Player_Move player = Enter();
        // With no enemy the hint reads ??; 50 frames after a V bot appears 20 units away, it
        // tracks that bot as hero_tag and reads < followed by a number and m.
        Assert.Equal("??", UI_Player.In.txt_mata.text);
        AI_Move enemy = Bot("V", player.transform.position + new Vector3(-20, 0, 0));
        Run("frames 50");
        Assert.Equal(enemy.transform, player.hero_tag);
        Assert.Matches("^<[0-9]+m$", UI_Player.In.txt_mata.text);
        enemy.transform.position = player.transform.position + new Vector3(3, 0, 0);
        Run("frames 1");
        // At 3 units the hint turns red.
        Assert.Equal(Color.red, UI_Player.In.txt_mata.color);
    }

    [Fact]
    public void AKilledPlayerIsLoggedThenRemovedAndSentBackToTheLobby()
    {
        Player_Move player = Enter();
        AI_Move killer = Bot("V", new Vector3(20, 20, 0));
        // Killed by the bot's view id: the log row names the killer in its first text and the
        // player in its third.
        player.photonView.RPC("a_atk", RpcTarget.AllViaServer, killer.photonView.ViewID);
        Transform log = UI_Player.In.panel_log.GetChild(0);
        Assert.Equal("botV", log.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(player.nickname, log.GetChild(2).GetComponent<Text>().text);
        // After 351 frames the player is removed and the end panel is open; 550 more frames return
        // to the lobby.
        Run("frames 351");
        Assert.Null(One<Player_Move>());
        Assert.True(UI_Player.In.panel_end.active);
        Run("frames 550");
        Assert.Equal("rm_name", Engine.scene);
    }

    [Fact]
    public void TouchControlsShowOnMobileOnlyAndDriveThePlayer()
    {
        Enter();
        // No UltimateButton exists on the default platform, so Scenes.Open starts afresh for the
        // Android run.
        Assert.Empty(Object.FindObjectsOfType<UltimateButton>());
        Scenes.Open();
        Run("platform Android");
        Player_Move player = Enter();
        player.Time_Block = 0;
        Vector3 start = player.transform.position;
        Run("stick 0 1", "frames 10", "stick up");
        // Holding the stick up for 10 frames moves the player 1 unit up; the Atk button then kills
        // a locked V bot, as Space does.
        Assert.Equal(start.y + 1, player.transform.position.y, 1);
        AI_Move bot = Bot("V", player.transform.position + new Vector3(2, 0, 0));
        Touch(bot);
        Run("button Atk", "frames 1");
        Assert.True(bot.anim.GetBool("_dead"));
    }

    [Fact]
    public void SoundTogglesAndTheChoiceIsKeptForTheNextMatch()
    {
        Enter();
        Assert.Equal(1, AudioListener.volume);
        Run("click UI_Player.on_off_Sound");
        Assert.Equal(0, AudioListener.volume);
        Assert.False(UI_Player.In.txt_sound.active);
        Run("click Connect_Game.btnExit", "frames 51", "click Connect_Lobby.BtnJoin_Offline", "frames 4");
        // Muting hides txt_sound, and after exiting and joining again it is still hidden, so the
        // choice outlives the match.
        Assert.False(UI_Player.In.txt_sound.active);
        Run("click UI_Player.on_off_Sound");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void LowerCharactersDrawInFront()
    {
        Player_Move player = Enter();
        AI_Move bot = Bot("B", new Vector3(0, 2.7f, 0));
        player.transform.position = new Vector3(0, -3.4f, 0);
        Run("frames 1");
        // Lower y gives a higher sorting order: y -3.4 gives 3 and y 2.7 gives -2.
        Assert.Equal(3, player.sortingG.sortingOrder);
        Assert.Equal(-2, bot.sortingG.sortingOrder);
    }
}
