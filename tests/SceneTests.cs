using System.Linq;
using admob;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The score table, the small scripts that sit on objects, the rate button and the ads.</summary>
public class SceneTests : Play
{
    static string[] Rows()
    {
        // Joins a row's name text and score text with a space, so an empty row reads as a single
        // space.
        return One<Table>().info_player_text.Select(r => r.GetChild(1).GetComponent<Text>().text + " " + r.GetChild(2).GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void TableRanksByScoreWithPlayersFirstOnTiesLeavesHumansOutAndShowsNoMoreThanTop()
    {
        Player_Move player = Enter();
        player.score = 2;
        Bot("V", new Vector3(10, 10, 0)).score = 2;
        Bot("W", new Vector3(-10, 10, 0)).score = 5;
        Bot("B", new Vector3(0, -10, 0)).score = 9;
        Run("frames 1");
        string me = ":" + player.nickname + " 2";
        // The B bot scores highest yet is left out, and the player, tied with V at 2, ranks above
        // it; two empty rows fill the five.
        Assert.Equal(new[] { ":botW 5", me, ":botV 2", " ", " " }, Rows());
        Transform[] rows = One<Table>().info_player_text;
        // Icons follow teams: wolf for W and for the player, whose first-run team is W, then vam,
        // then spr_null for an empty row.
        Assert.Equal(new[] { "logo_wolf", "logo_wolf", "logo_vam", "spr_null" }, rows.Take(4).Select(r => r.GetChild(0).GetComponent<Image>().sprite.name));
        // A top of 2 leaves only two rows filled.
        One<Table>().top = 2;
        Run("frames 1");
        Assert.Equal(new[] { ":botW 5", me, " ", " ", " " }, Rows());
    }

    [Fact]
    public void SmallScriptsMoveFlingAndRemoveTheirObjects()
    {
        Enter();
        Run("frames 100", "add Move NavMeshAgent2D", "add MoveUpDown", "add Scr_Skull Rigidbody2D", "add paDes5", "add checkAndorin", "add checkMoblie",
            "mouse 460 300", "frames 1");
        // checkAndorin and checkMoblie are gone one frame after being added, and the mouse held at
        // 460, 300 becomes Move's destination.
        Assert.Null(One<checkAndorin>());
        Assert.Null(One<checkMoblie>());
        Vector2 target = Camera.main.ScreenToWorldPoint(new Vector3(460, 300, 0));
        Assert.Equal(target, One<Move>().GetComponent<NavMeshAgent2D>().destination);
        float before = Vector2.Distance(target, One<Move>().transform.position);
        Run("frames 50", "mouse up");
        // Move closes 3.5 units over 50 frames, floored at zero, while MoveUpDown sits near y 1.
        Assert.Equal(System.Math.Max(0, before - 3.5f), Vector2.Distance(target, One<Move>().transform.position), 1);
        Assert.Equal(1, One<MoveUpDown>().transform.position.y, 1);
        Transform skull = One<Scr_Skull>().transform;
        float stopped = skull.position.y;
        // The skull rises and then stays still for 25 frames; 25 more remove it, while paDes5
        // lasts another 250 frames.
        Assert.True(stopped > 0);
        Run("frames 25");
        Assert.Equal(stopped, skull.position.y);
        Run("frames 25");
        Assert.Equal(1, One<MoveUpDown>().transform.position.y, 1);
        Assert.Null(One<Scr_Skull>());
        Assert.NotNull(One<paDes5>());
        Run("frames 250");
        Assert.Null(One<paDes5>());
    }

    [Theory]
    [InlineData("LinuxPlayer", "play.google.com")]
    [InlineData("Android", "play.google.com")]
    [InlineData("IPhonePlayer", "itunes.apple.com")]
    public void RateOpensTheStorePageOfThePlatform(string platform, string store)
    {
        // Linux and Android open Google Play, and iPhone opens itunes.apple.com.
        Run("platform " + platform, "add Scr_Rate", "click Scr_Rate.btnRate");
        Assert.Contains("OpenURL https://" + store + "/", output.ToString());
    }

    [Fact]
    public void AdScriptsShowAndRemoveTheBannerLoadTheInterstitialAndCallThePage()
    {
        // ads_remove is added a frame after ads_banner, so the banner is already there to remove;
        // ads_popup leaves an interstitial ready, and the two html scripts call their page
        // functions.
        Run("add ads_banner", "add ads_popup", "add html_adson", "add html_adsoff", "frames 1", "add ads_remove", "frames 1");
        string log = output.ToString();
        Assert.Contains("AdMob: banner defaultBanner shows YOUR_BANNER_AD_UNIT_ID", log);
        Assert.Contains("AdMob: banner defaultBanner removed", log);
        Assert.True(Admob.Instance().isInterstitialReady());
        Assert.Contains("ExternalCall onVideoAds(onVideo)", log);
        Assert.Contains("ExternalCall offVideoAds(offVideo)", log);
    }
}
