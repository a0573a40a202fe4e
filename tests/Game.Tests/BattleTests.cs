using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Both card lists go to Session.Alice, but only the player's own list is passed on to
    /// ToBattle. The out player is the server record that the result test later reads for its
    /// counters.
    /// </summary>
    static Session InBattle(out GameServer.Player me, string[] mine, params string[] enemy)
    {
        var s = Session.Alice(out me, mine, enemy);
        s.ToBattle(mine);
        return s;
    }

    /// <summary>
    /// Instantiated units are named after the prefab plus "(Clone)", so this prefix match picks up
    /// every spawned copy of one card, along with anything appended after that suffix.
    /// </summary>
    static GameObject[] Units(string name) => Engine.Objects.Where(o => o.name.StartsWith(name + "(Clone)")).ToArray();
    static bool Interactable(string card) => Player.Find("buttonGroup/" + card).GetComponent<Button>().interactable;

    [Fact]
    public void The_battle_starts_with_both_sides_bars_cards_power_and_clock()
    {
        using var s = InBattle(out _, new[] { "Knight", "Vulture" }, "Orc", "Wolf");
        Assert.Equal("Battle", Engine.SceneName);
        Assert.Equal("alice", Session.Text("myPlayerName"));
        Assert.Equal("bob", Session.Text("enmyPlayerName"));
        Assert.Equal(100, Player.Find("MyHealthBar").GetComponent<UIUnitFrame_Bar>().value);
        Assert.Equal(130, Player.Find("enmyHealthBar").GetComponent<UIUnitFrame_Bar>().value);
        Assert.Equal(new[] { "Knight", "Vulture" }, Player.Find("buttonGroup").transform.Cast<Transform>().Select(t => t.name));
        s.Run("wait 2");
        Assert.InRange(int.Parse(Session.Text("powervalue")), 6, 8);
        Assert.Equal("00:00:02", Session.Text("dotime"));
    }

    [Fact]
    public void A_card_plays_only_with_enough_power_and_spends_it_on_a_unit_with_its_stats()
    {
        using var s = InBattle(out _, new[] { "Knight" }, "Orc");
        s.Run("wait 0.1");
        // At 0.1 s the Knight button is still off, and by 1.1 s it has turned on. The spend
        // checked below shows that the Knight costs 3 power.
        Assert.False(Interactable("Knight"));
        s.Run("wait 1");
        Assert.True(Interactable("Knight"));
        int power = int.Parse(Session.Text("powervalue"));
        s.Run("click Camera CardUIClick Knight", "wait 0.05");
        Assert.Equal(power - 3, int.Parse(Session.Text("powervalue")));
        var knight = Units("Knight").Single().GetComponent<NearKillMonsterScript>();
        // A tuple compare checks the unit's attack, health and owner tag in one assertion. Player1
        // marks the local side.
        Assert.Equal((10f, 60f, "Player1"), (knight.BegainStrValue, knight.BloodValue, knight.tag));
        Assert.True(knight.transform.position.z < -30);
    }

    [Fact]
    public void An_enemy_with_one_monster_deploys_it()
    {
        using var s = InBattle(out _, new[] { "Knight" }, "Vulture");
        s.Run("wait 3");
        var unit = Units("Vulture").First();
        Assert.Equal("Player2", unit.tag);
        Assert.Equal(8, unit.GetComponent<FarKillMonsterScript>().BegainStrValue);
    }

    [Fact]
    public void The_fight_ends_in_a_result_that_is_posted_and_counted()
    {
        using var s = InBattle(out var me, new[] { "Troll" }, "Goblin");
        // Waits 3 s, plays the Troll, then lets 45 s run so that the fight can finish. The asserts
        // expect a loss with 3 kills, one point each of stored attack and health, and a paused
        // clock.
        s.Run("wait 3", "click Camera CardUIClick Troll", "wait 45");
        Assert.Equal(0, Player.Find("MyHealthBar").GetComponent<UIUnitFrame_Bar>().value);
        Assert.True(Session.Shown("gameoverwindow/Content/lose"));
        Assert.Equal("3", Session.Text("KILLadd"));
        Assert.Equal("攻击+：1    血量+：1", Session.Text("gameoverwindow/Content/lose/gongjiandxue"));
        Assert.Equal((1, 1, 1), (me.Lose, me.CangkuPower, me.CangkuHealth));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Cards_come_eight_a_page()
    {
        var all = GameServer.Catalogue.Select(m => m.Name).ToArray();
        using var s = InBattle(out _, all, "Orc");
        int Shown() => Player.Find("buttonGroup").transform.childCount;
        // With every catalogue card dealt, the first page holds 8 and the next holds only all[8].
        // That means this test relies on a catalogue of exactly nine cards.
        Assert.Equal(8, Shown());
        s.Run("wait 0.05");
        Assert.True(Player.Find("TurnButtonUIDown").GetComponent<Button>().interactable);
        s.Run("click Camera pressNextUIPage", "wait 0.05");
        Assert.Equal(1, Shown());
        Assert.Equal(all[8], Player.Find("buttonGroup").transform.GetChild(0).name);
        Assert.False(Player.Find("TurnButtonUIDown").GetComponent<Button>().interactable);
        // After these presses the first page is back on screen, and there its Up button is off.
        s.Run("click Camera pressNextUIPage", "click Camera pressFrontUIPage", "click Camera pressFrontUIPage", "wait 0.05");
        Assert.Equal(8, Shown());
        Assert.False(Player.Find("TurnButtonUIUp").GetComponent<Button>().interactable);
    }

    [Fact]
    public void The_camera_pans_at_the_edge_zooms_by_wheel_and_pinches()
    {
        using var s = InBattle(out _, new[] { "Knight" }, "Orc");
        var cam = Camera.main;
        float z = cam.transform.position.z;
        // Parking the mouse at the left edge (x 0 of the 1280-wide screen) for half a second must
        // pan the camera more than 20 units down z before the mouse returns to the centre.
        s.Run("mouse 0 360", "wait 0.5", "mouse 640 360");
        Assert.True(cam.transform.position.z < z - 20);
        var before = cam.transform.position;
        s.Run("scroll 1", "wait 0.1", "scroll 0");
        Assert.NotEqual(before, cam.transform.position);
        before = cam.transform.position;
        // A single touch must shift the camera toward negative x. The two-touch command that
        // follows must leave the field of view below 50.
        s.Run("touch 600 300 10 0", "wait 0.2", "untouch");
        Assert.True(cam.transform.position.x < before.x);
        s.Run("touch 600 300 5 0 700 300 -5 0", "wait 0.5", "untouch");
        Assert.True(cam.fieldOfView < 50);
    }

    [Fact]
    public void Restart_reloads_the_battle_and_back_opens_the_menu()
    {
        using var s = InBattle(out _, new[] { "Knight" }, "Orc");
        // ResetGame reloads the Battle scene, so the clock shows zero again. BackPx then leaves
        // for the Menu scene.
        s.Run("wait 3", "click Camera ResetGame", "wait 0.1");
        Assert.Equal("Battle", Engine.SceneName);
        Assert.Equal("00:00:00", Session.Text("dotime"));
        s.Run("click Camera BackPx", "wait 0.1");
        Assert.Equal("Menu", Engine.SceneName);
    }
}
