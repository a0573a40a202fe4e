/*
 * Covers the scan scene: scanning codes for new, owned or unknown heroes, and buying random heroes
 * with diamonds. Each case is checked through the result card, the spawned model and the server
 * records.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZbarTests
{
    static Session InZbar(out GameServer.Player me, params string[] monsters)
    {
        var s = Session.Alice(out me, monsters);
        s.Run("click Camera GetMonster", "wait 0.2");
        return s;
    }

    /// <summary>
    /// Types the code, scans it, and waits 1.1 seconds for the server reply and the card to show.
    /// </summary>
    static string Scan(Session s, string code) => s.Run("type code " + code, "click Camera Scan @code", "wait 1.1");

    [Fact]
    public void A_scan_adds_a_new_hero_recycles_an_owned_one_and_rejects_unknown_codes()
    {
        using var s = InZbar(out var me);
        Scan(s, "Orc");
        Assert.Equal(("4", "12", "80"), (Session.Text("MonsterPicImage/Cost"), Session.Text("MonsterPicImage/Power"), Session.Text("MonsterPicImage/Life")));
        Assert.StartsWith("恭喜获得新英雄", Session.Text("MonsterPicImage/NewHeroText"));
        Assert.Equal(-60, Player.Find("MonsterPicImage").transform.position.x, 1);
        Assert.Equal("Orc(Clone)", GameObject.FindGameObjectsWithTag("Monster").Single().name);
        Assert.False(Session.Shown("bymonsterwindow"));
        Scan(s, "Orc");
        // Alice had no storage, so recycling the Orc's 12 power and 80 life leaves storage at 12
        // and 80.
        Assert.Equal("拥有相同英雄，属性点已经自动回收\n已将回收的属性点数存入仓库中\n存储变化：攻击12(+12)／血量80(+80)", Session.Text("MonsterPicImage/SeemHeroText"));
        Assert.False(Session.Shown("MonsterPicImage/NewHeroText"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Monster"));
        // An unknown code shows the wrong marker, clears the stats and leaves alice owning only
        // the Orc.
        Scan(s, "Unicorn");
        Assert.True(Session.Shown("MonsterPicImage/wrong"));
        Assert.Equal("", Session.Text("MonsterPicImage/Cost"));
        Assert.Equal(new[] { "Orc" }, me.Monsters.Select(m => m.Name));
        // With the server stopped the scan fails and ScanLose shows.
        s.Server.Stop();
        Scan(s, "Knight");
        Assert.True(Session.Shown("MonsterPicImage/ScanLose"));
    }

    [Fact]
    public void Buying_takes_diamonds_for_a_drawn_hero_until_too_few_are_left()
    {
        using var s = InZbar(out var me);
        // From 100 diamonds, spending 50 leaves 50 and a further 30 leaves 20; the next 30 is
        // refused and nothing is charged.
        s.Run("click Camera bymonster 50", "wait 1.1");
        Assert.Equal("拥有钻石:50", Session.Text("havezuanshi"));
        Assert.True(Session.Shown("MonsterPicImage/NewHeroText"));
        Assert.Single(me.Monsters);
        s.Run("click Camera backbymonster", "click Camera bymonster 30", "wait 1.1", "click Camera backbymonster");
        Assert.Equal(20, me.Zuanshi);
        Assert.False(Session.Shown("MonsterPicImage"));
        s.Run("click Camera bymonster 30", "wait 0.2");
        Assert.Equal("余额不足，无法完成购买", Session.Text("bymonsterwindow/wenzitishi"));
        Assert.Equal(20, me.Zuanshi);
    }
}
