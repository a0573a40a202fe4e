/*
 * Checks battle rules with Knight and Vulture docked against bob's Troll. Repeat hits from one
 * attacker within two seconds count once, and the enemy base is hurt only from within reach. Dead
 * units leave after three seconds, and the battle is won only when the enemy bar hits zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    static Session InBattle(out GameServer.Player me)
    {
        var s = Session.Alice(out me, new[] { "Knight", "Vulture" }, "Troll");
        s.ToBattle("Knight", "Vulture");
        s.Run("wait 2", "click Camera CardUIClick Knight", "click Camera CardUIClick Vulture", "wait 0.05");
        return s;
    }

    /// <summary>
    /// Finds a spawned unit by the (Clone) suffix on its name.
    /// </summary>
    static GameObject Unit(string name) => Engine.Objects.First(o => o.name.StartsWith(name + "(Clone)"));
    static float Life(GameObject unit) => unit.transform.Find("Canvas/Blood").GetComponent<Slider>().value;
    static float EnemyBar => Player.Find("enmyHealthBar").GetComponent<UIUnitFrame_Bar>().value;

    [Fact]
    public void A_hit_from_the_same_attacker_counts_once_in_two_seconds_and_a_base_only_in_reach()
    {
        using var s = InBattle(out _);
        GameObject knight = Unit("Knight"), vulture = Unit("Vulture"), troll = Unit("Troll"), red = Player.Find("Point_Red");
        foreach (var target in new[] { knight, vulture })
        {
            // BeHit takes damage-attackername; the repeated hit is ignored, so Knight 60 − 5 = 55
            // and Vulture 40 − 5 = 35.
            target.SendMessage("BeHit", "5-" + troll.name);
            target.SendMessage("BeHit", "5-" + troll.name);
        }
        Assert.Equal((55f, 35f), (Life(knight), Life(vulture)));
        // The knight is still far from the base, so the bar stays at 120.
        red.SendMessage("BeHit", "10-" + knight.name);
        Assert.Equal(120, EnemyBar);
        s.Run("wait 2.1");
        // Once two seconds have passed and the knight stands on the base, two hits count once: 120
        // − 10 = 110; the Troll's new hit leaves 55 − 5 = 50.
        knight.transform.position = red.transform.position;
        red.SendMessage("BeHit", "10-" + knight.name);
        red.SendMessage("BeHit", "10-" + knight.name);
        knight.SendMessage("BeHit", "5-" + troll.name);
        Assert.Equal((110f, 50f), (EnemyBar, Life(knight)));
    }

    [Fact]
    public void A_dead_unit_leaves_after_three_seconds_and_only_enemy_deaths_count()
    {
        using var s = InBattle(out _);
        GameObject knight = Unit("Knight"), troll = Unit("Troll");
        troll.SendMessage("BeHit", "200-" + knight.name);
        knight.SendMessage("BeHit", "200-" + troll.name);
        s.Run("wait 0.1");
        // KILLadd counts only the Troll's death, giving 1.
        Assert.Equal(("DeadMonster", "DeadMonster", "1"), (troll.tag, knight.tag, Session.Text("KILLadd")));
        s.Run("wait 3");
        Assert.True(troll == null && knight == null);
    }

    [Fact]
    public void The_battle_is_won_only_when_the_enemy_bar_reaches_zero()
    {
        using var s = InBattle(out var me);
        var camera = Camera.main.GetComponent<CameraControl>();
        // Removing 119 of 120 leaves 1, so no game over; the next 50 clamps the bar at 0, shows
        // the win and records it on the server.
        camera.removeenmyblood(119);
        s.Run("wait 0.1");
        Assert.False(Session.Shown("gameoverwindow"));
        camera.removeenmyblood(50);
        s.Run("wait 0.1");
        Assert.Equal(0, EnemyBar);
        Assert.True(Session.Shown("gameoverwindow/Content/Win"));
        Assert.Equal(1, me.Win);
    }
}
