/*
 * Covers the hero viewer: the paged list of owned heroes, the selected hero's model and stats, and
 * holding buttons to move points between a hero and storage. It also covers the daily sign-in and
 * touch control of the model. InMyHero puts three points in each storage counter before the scene
 * opens, and the worked numbers below start from that.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MyHeroTests
{
    static Session InMyHero(out GameServer.Player me, params string[] monsters)
    {
        var s = Session.Alice(out me, monsters);
        me.CangkuPower = me.CangkuHealth = 3;
        s.Run("click Camera MyHeroScene", "wait 0.2");
        return s;
    }

    /// <summary>
    /// Names of the buttons under MonsterUIButton, with the (Clone) suffix removed so they match
    /// catalogue names.
    /// </summary>
    static string[] Buttons() => Player.Find("MonsterUIButton").transform.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")).ToArray();

    [Fact]
    public void Heroes_come_eight_a_page_and_the_list_holds_exactly_those_owned()
    {
        var all = GameServer.Catalogue.Select(m => m.Name).ToArray();
        using var s = InMyHero(out _, all);
        // The asserts assume nine catalogue entries: eight fill page one, and all[8] sits alone on
        // page two with the down arrow disabled.
        Assert.Equal(all.Take(8), Buttons());
        Assert.True(Player.Find("TurnButtonUIDown").GetComponent<Button>().interactable);
        var log = s.Run("click Camera pressNextUIPage", "wait 0.05");
        Assert.Equal(new[] { all[8] }, Buttons());
        Assert.DoesNotContain("Exception", log);
        Assert.False(Player.Find("TurnButtonUIDown").GetComponent<Button>().interactable);
        // Paging past the last page leaves it unchanged.
        s.Run("click Camera pressNextUIPage", "wait 0.05");
        Assert.Equal(new[] { all[8] }, Buttons());
        s.Run("click Camera pressFrontUIPage", "click Camera pressFrontUIPage", "wait 0.05");
        Assert.Equal(all.Take(8), Buttons());
    }

    [Fact]
    public void Selecting_a_hero_shows_its_model_and_stats()
    {
        using var s = InMyHero(out var me, "Knight", "Orc");
        s.Run("wait 0.1", "click Camera CardUIClick Orc", "wait 0.1");
        Assert.Equal("Orc", Session.Text("MonsterName"));
        Assert.Equal(("12", "80", "3"), (Session.Text("NowPowerText"), Session.Text("NowHelthText"), Session.Text("cangkuPowerText")));
        Assert.Equal("3", Session.Text("cangkuHealthText"));
        var model = Player.Find("MyheroScenePoint").transform.GetChild(0).gameObject;
        Assert.Equal("Orc(Clone)", model.name);
        Assert.NotNull(model.GetComponent<HeroSceneTurnRoation>());
        // In the viewer the model keeps its turning script, but its battle script is off and its
        // health canvas hidden.
        Assert.False(model.GetComponent<NearKillMonsterScript>().enabled);
        Assert.False(model.transform.Find("Canvas").gameObject.activeSelf);
    }

    [Fact]
    public void Holding_plus_and_minus_moves_points_within_storage_and_submit_saves_them()
    {
        using var s = InMyHero(out var me, "Knight");
        s.Run("click Camera CardUIClick Knight", "wait 0.1");
        // Holding for two seconds moves all three stored points and no more: power 10 + 3 = 13,
        // storage 0.
        s.Run("press AddHitPower", "wait 2", "release AddHitPower");
        Assert.Equal(("13", "0"), (Session.Text("NowPowerText"), Session.Text("cangkuPowerText")));
        // Removing stops at the base power of 10, once all 3 points are back in storage.
        s.Run("press RemoveHitPower", "wait 2", "release RemoveHitPower");
        Assert.Equal(("10", "3"), (Session.Text("NowPowerText"), Session.Text("cangkuPowerText")));
        // Each press and release is one step: life 60 + 1 − 1 + 1 = 61, storage 3 − 1 + 1 − 1 = 2.
        s.Run("press AddBloodValue", "release AddBloodValue", "press RemoveBloodValue", "release RemoveBloodValue", "press AddBloodValue", "release AddBloodValue");
        Assert.Equal(("61", "2"), (Session.Text("NowHelthText"), Session.Text("cangkuHealthText")));
        s.Run("click Camera NewPowerAndHealth", "wait 0.1");
        Assert.True(Session.Shown("hitokbutton/jiadianok"));
        // Submitting writes power, life and both storage counters to the server record.
        Assert.Equal((10, 61, 3, 2), (me.Monsters[0].Power, me.Monsters[0].Life, me.CangkuPower, me.CangkuHealth));
        s.Run("wait 2.2");
        Assert.False(Session.Shown("hitokbutton/jiadianok"));
        // With the server down the submit gets no reply, so the confirmation stays hidden.
        s.Server.Stop();
        s.Run("click Camera NewPowerAndHealth", "wait 0.1");
        Assert.False(Session.Shown("hitokbutton/jiadianok"));
    }

    [Fact]
    public void Daily_sign_in_adds_ten_once_a_day()
    {
        using var s = InMyHero(out var me, "Knight");
        s.Run("click Camera CardUIClick Knight", "wait 0.1", "click Camera sendqiandao @qiandao/name", "wait 0.1");
        Assert.StartsWith("签到成功获取属性", Session.Text("qindaocg"));
        // Sign-in adds 10 to each storage counter: 3 + 10 = 13.
        Assert.Equal(("13", "13"), (Session.Text("cangkuPowerText"), Session.Text("cangkuHealthText")));
        s.Run("click Camera sendqiandao @qiandao/name", "wait 0.1");
        // A second sign-in on the same day shows the failure message and leaves storage at 13.
        Assert.True(Session.Shown("MonsterSXWindow/qiandaosb"));
        Assert.False(Player.Find("MonsterSXWindow/qindaocg").activeSelf);
        Assert.Equal(13, me.CangkuPower);
    }

    [Fact]
    public void Touch_turns_and_pinch_scales_the_model()
    {
        using var s = InMyHero(out _, "Knight");
        s.Run("click Camera CardUIClick Knight", "wait 0.1");
        var model = Player.Find("MyheroScenePoint").transform.GetChild(0);
        var turned = model.rotation;
        s.Run("touch 600 300 10 0", "wait 0.2", "untouch");
        Assert.NotEqual(turned, model.rotation);
        // The two touch points move in opposite directions along x, spreading apart, so the model
        // must scale up into the 1.5 to 3 range.
        s.Run("touch 600 300 -10 0 700 300 10 0", "wait 0.5", "untouch");
        Assert.InRange(model.localScale.x, 1.5f, 3f);
    }
}
