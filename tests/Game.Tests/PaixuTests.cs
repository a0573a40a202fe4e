/*
 * Covers the lineup scene reached after a random match. It checks how saved orders and owned cards
 * fill the slots and scroll list, failed monster requests, docking by press and release, the
 * countdown into battle, and scroll snapping. Ready gives alice Knight and Vulture and gives bob
 * an Orc.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaixuTests
{
    static Session Ready(out GameServer.Player me) => Session.Alice(out me, new[] { "Knight", "Vulture" }, "Orc");

    /// <summary>
    /// Each slot as name:children; empty slots keep the skill(Clone) name, and a docked card
    /// renames its slot after itself.
    /// </summary>
    static string[] Slots() => Player.Find("sKillParent").transform.Cast<Transform>().Select(t => t.name + ":" + t.childCount).ToArray();
    /// <summary>
    /// Only active entries count, so cards that have been docked drop out of this list.
    /// </summary>
    static string[] Listed() => Player.Find("ScrollView/Content").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    [Fact]
    public void Without_a_saved_order_every_card_is_listed_beside_empty_slots()
    {
        using var s = Ready(out _);
        s.ToPaixu();
        Assert.Equal("Paixu", Engine.SceneName);
        Assert.Equal(new[] { "skill(Clone):0", "skill(Clone):0" }, Slots());
        Assert.Equal(new[] { "Knight", "Vulture" }, Listed());
        Assert.Equal("5", Session.Text("ScrollView/Content/Vulture/Cost"));
    }

    [Fact]
    public void A_saved_order_fills_slots_first_and_drops_cards_no_longer_owned()
    {
        using var s = Ready(out var me);
        // Dragon is not owned, so it is dropped; Vulture takes slot one with the server's life of
        // 40 rather than the saved 1.
        File.WriteAllText(s.SavedPath(me.NoID + ".txt"), "Dragon,1,1,1-Vulture,1,1,1-\n");
        s.ToPaixu();
        Assert.Equal(new[] { "Vulture:1", "skill(Clone):0" }, Slots());
        Assert.Equal("40", Session.Text("sKillParent/Vulture/Vulture/Life"));
        Assert.Equal(new[] { "Knight" }, Listed());
        s.Run("click ScrollView BackMenu", "wait 0.1");
        // With only unowned cards saved, the lineup falls back to empty slots and the full list.
        File.WriteAllText(s.SavedPath(me.NoID + ".txt"), "Dragon,1,1,1-\n");
        s.ToPaixu();
        Assert.Equal(new[] { "skill(Clone):0", "skill(Clone):0" }, Slots());
        Assert.Equal(new[] { "Knight", "Vulture" }, Listed());
    }

    [Fact]
    public void Failed_monster_requests_keep_the_monsters_already_known()
    {
        using var s = Ready(out _);
        var ready = Player.Find("ReadyPaixuAndAllCard").GetComponent<ReadyCardAndAllCard>();
        // Both monster request URLs point at a page the server lacks, so the strings received at
        // login must survive the failed requests.
        ready.ReGetMyALlMonsterMessageurl = ready.ReGelistenmyallmonster = s.Url + "missing.php";
        var known = (ReadyCardAndAllCard.LoginBackMonsterValue, ReadyCardAndAllCard.enmyLoginBackMonsterValue);
        s.ToPaixu();
        Assert.Equal(known, (ReadyCardAndAllCard.LoginBackMonsterValue, ReadyCardAndAllCard.enmyLoginBackMonsterValue));
    }

    [Fact]
    public void Press_and_release_docks_a_card_in_the_first_free_slot_once()
    {
        using var s = Ready(out _);
        s.ToPaixu();
        var log = s.Run("press Vulture", "release Vulture");
        Assert.Contains("按下Vulture", log);
        Assert.Contains("抬起Vulture", log);
        // Vulture is already docked, so pressing it again changes nothing, and Knight takes the
        // second slot.
        s.Run("press Vulture", "release Vulture", "press Knight", "release Knight");
        Assert.Equal(new[] { "Vulture:1", "Knight:1" }, Slots());
        Assert.Empty(Listed());
    }

    [Fact]
    public void The_countdown_saves_the_order_and_opens_the_battle()
    {
        using var s = Ready(out var me);
        s.ToPaixu();
        // At 15 seconds the lineup is still open; by 32 seconds the battle has started and the
        // docked order has been written to alice's file.
        s.Run("press Knight", "release Knight", "wait 15");
        Assert.Equal("Paixu", Engine.SceneName);
        s.Run("wait 17");
        Assert.Equal("Battle", Engine.SceneName);
        Assert.Equal("Knight,3,10,60-\n", s.File(me.NoID + ".txt"));
        Assert.Equal(new object[] { "Knight,3,10,60" }, ReadyCardAndAllCard.AllCardPaixu.ToArray());
    }

    [Fact]
    public void A_drag_snaps_to_the_nearest_stop_and_the_arrows_jump_six()
    {
        using var s = Ready(out _);
        s.ToPaixu();
        var rect = Player.Find("ScrollView").GetComponent<ScrollRect>();
        s.Run("drag ScrollView 0.51", "wait 2");
        // Stops sit every 1/59; a drag to 0.51 is 30.09/59, so it snaps to 30/59, and one right
        // arrow adds 6 to reach 36/59.
        Assert.Equal(30f / 59, rect.horizontalNormalizedPosition, 2);
        s.Run("click ScrollView BtnRightGo", "wait 2");
        Assert.Equal(36f / 59, rect.horizontalNormalizedPosition, 2);
        // Seven left jumps of 6 would pass zero, so the position clamps at 0.
        for (int i = 0; i < 7; i++) s.Run("click ScrollView BtnLeftGo");
        s.Run("wait 2");
        Assert.Equal(0, rect.horizontalNormalizedPosition, 2);
    }
}
