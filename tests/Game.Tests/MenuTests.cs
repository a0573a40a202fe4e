/*
 * Exercises the menu after alice logs in: her profile, nickname and password changes, and her
 * avatar. It also covers the enemy list (adding, deleting and challenging), random matching, scene
 * links, deleting the account and quitting. Helpers return the server's GameServer.Player records,
 * and tests edit these directly to set up state that the client then reads back. Most notices land
 * in xinxiwindow/Content/error, read through Notice. Waits follow the clicks whose result depends
 * on a server reply.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// No bob is added here; any names given become alice's monsters.
    /// </summary>
    static Session LoggedIn(out GameServer.Player me, params string[] monsters) => Session.Alice(out me, monsters);

    static string Notice => Session.Text("xinxiwindow/Content/error");

    [Fact]
    public void The_profile_is_shown()
    {
        using var s = LoggedIn(out var me);
        Assert.Equal("ID:" + me.NoID, Session.Text("ID"));
        Assert.Equal("100", Session.Text("ZuanShi"));
        // A new account starts with 100 diamonds and both storage counters at zero.
        Assert.Equal("血量存储:0 攻击存储:0", Session.Text("Health"));
        Assert.Equal("touxiang/nan/1", Player.Find("Personpic").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void Nickname_too_long_or_taken_is_refused_else_changed()
    {
        using var s = LoggedIn(out var me);
        s.Add("bob");
        // ninecharz has nine characters, which is refused at once, with no wait needed before the
        // check.
        s.Run("click Camera openorclosedEditNickNameWindow 1", "type newnickname ninecharz", "click Camera changeNickName");
        Assert.Equal("昵称文字数量过长，请重新修改", Notice);
        // bob was added above, so his name counts as taken.
        s.Run("type newnickname bob", "click Camera changeNickName", "wait 0.1");
        Assert.Equal("昵称重复，请更改", Notice);
        s.Run("type newnickname ally", "click Camera changeNickName", "wait 0.1");
        Assert.Equal("修改昵称成功", Notice);
        Assert.Equal("ally", Session.Text("username"));
        Assert.False(Session.Shown("editorNickNameWindow"));
        Assert.Equal("ally", me.Nick);
    }

    [Fact]
    public void Password_needs_the_old_one_and_is_saved_to_the_account_file()
    {
        using var s = LoggedIn(out var me);
        // Every account made through Session.Add has the password pw, so wrong fails the
        // old-password check.
        s.Run("click Camera openorclosedEditPasswordWindow 1", "type password wrong", "type NewPassword secret", "click Camera changepass", "wait 0.1");
        Assert.Equal("原始密码输入错误", Notice);
        s.Run("type password pw", "click Camera changepass", "wait 0.5");
        Assert.Equal("修改密码成功", Notice);
        Assert.Equal("secret", me.Password);
        // A successful change rewrites the saved account file with the new password.
        Assert.Equal("alice,secret\n", s.File("zhanghao.txt"));
    }

    [Fact]
    public void Avatar_panels_switch_and_the_chosen_picture_is_kept()
    {
        using var s = LoggedIn(out var me);
        s.Run("click Camera openhuantouxiang 1", "click Camera openhuantouxiangNanNv 2");
        Assert.True(Session.Shown("touxiangwindow/Image/nv"));
        Assert.False(Player.Find("touxiangwindow/Image/nan").activeSelf);
        // The chosen id nv-3 is stored on the server as is and shown as sprite touxiang/nv/3;
        // panel 0 closes the window.
        s.Run("click Camera changepic nv-3", "wait 0.1", "click Camera openhuantouxiang 0");
        Assert.Equal("nv-3", me.Pic);
        Assert.Equal("touxiang/nv/3", Player.Find("Personpic").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.False(Session.Shown("touxiangwindow"));
    }

    [Fact]
    public void Adding_an_enemy_refuses_own_unknown_and_listed_ids()
    {
        using var s = LoggedIn(out var me);
        var bob = s.Add("bob");
        // Alice's own id is refused without a wait; unknown and duplicate ids need the server,
        // hence the waits below.
        s.Run("click Camera openorclosedADDFriendList 1", "type EnmyID " + me.NoID, "click Camera reserchEnmy");
        Assert.Equal("不能加自己", Notice);
        s.Run("type EnmyID 9999", "click Camera reserchEnmy", "wait 0.1");
        Assert.Equal("用户ID不存在", Notice);
        s.Run("type EnmyID " + bob.NoID, "click Camera reserchEnmy", "wait 0.1");
        Assert.Equal("敌人增加成功", Notice);
        Assert.Equal(new[] { bob.NoID }, me.Enemies);
        // Nothing is typed, so the search reuses bob's id and reaches the already-listed case.
        s.Run("click Camera openorclosedADDFriendList 1", "click Camera reserchEnmy", "wait 0.1");
        Assert.Equal("已经是好友", Notice);
    }

    /// <summary>
    /// Sets up an enemy directly on the server: bob with an Orc, two wins and one loss, already in
    /// alice's list.
    /// </summary>
    static Session WithEnemy(out GameServer.Player bob)
    {
        var s = LoggedIn(out var me);
        bob = s.Add("bob", "Orc");
        bob.Win = 2;
        bob.Lose = 1;
        me.Enemies.Add(bob.NoID);
        return s;
    }

    [Fact]
    public void The_friend_list_slides_in_with_each_enemy_and_out_empty()
    {
        using var s = WithEnemy(out var bob);
        s.Run("click Camera openorclosedFriendList 1", "wait 1.2");
        // The window rests at x 310 when open and 510 when closed; 1.2 seconds covers the slide,
        // compared to one decimal place.
        Assert.Equal(310, Player.Find("FriendListWindow").transform.localPosition.x, 1);
        Assert.Equal("bob", Session.Text(bob.NoID + "/nickname"));
        // Shown as wins over games played: 2 wins plus 1 loss gives 2/3.
        Assert.Equal("2/3", Session.Text(bob.NoID + "/winorlose"));
        Assert.Equal("1", Session.Text(bob.NoID + "/count"));
        s.Run("click Camera openorclosedFriendList 0", "wait 1.2");
        Assert.Equal(510, Player.Find("FriendListWindow").transform.localPosition.x, 1);
        Assert.Equal(0, Player.Find("FriendGroup").transform.childCount);
    }

    [Fact]
    public void Deleting_a_friend_asks_then_removes_it()
    {
        using var s = WithEnemy(out var bob);
        s.Run("click Camera openorclosedFriendList 1", "wait 0.1", $"click {bob.NoID} opendelwindow");
        Assert.Equal("是否删除好友？", Session.Text("shanchuwindow/Content/error"));
        s.Run("click Camera shanchufriend", "wait 0.1");
        Assert.Equal("成功删除好友", Notice);
        // Players[0] is alice, registered first.
        Assert.Empty(s.Server.Players[0].Enemies);
        s.Run("wait 0.1");
        // The entry named after bob's id disappears a short time after the notice.
        Assert.Null(Player.Find(bob.NoID.ToString()));
    }

    [Fact]
    public void Challenging_a_friend_shows_both_sides_then_the_lineup()
    {
        using var s = WithEnemy(out var bob);
        s.Run("click Camera openorclosedFriendList 1", "wait 0.1", $"click {bob.NoID}/hit hitwho", "wait 0.1");
        Assert.Equal("bob", Session.Text("zhandoutiaozhuanwindow/may/enmy/niackName"));
        Assert.Equal("战绩：2胜-1败", Session.Text("zhandoutiaozhuanwindow/may/enmy/zhanji"));
        // The challenge countdown reads 9 here, and after 8 more seconds the lineup scene is open.
        Assert.Equal("9", Session.Text("zhandoutiaozhuanwindow/may/time"));
        s.Run("wait 8");
        Assert.Equal("Paixu", Engine.SceneName);
        Assert.Equal("Orc,4,12,80-", ReadyCardAndAllCard.enmyLoginBackMonsterValue);
    }

    [Fact]
    public void Random_match_counts_down_both_windows_then_opens_the_lineup()
    {
        using var s = LoggedIn(out var me, "Knight");
        s.Add("bob", "Orc");
        s.Run("click Camera GoHeroPX", "wait 2.1");
        // After 2.1 seconds both countdowns have dropped below 30 and 10, and bob has been picked
        // as the opponent.
        Assert.True(int.Parse(Session.Text("zhandoutiaozhuanwindow/NoMay/time")) < 30);
        Assert.True(int.Parse(Session.Text("zhandoutiaozhuanwindow/may/time")) < 10);
        Assert.Equal("bob", ReadyCardAndAllCard.enmyNickName);
        s.Run("wait 18");
        Assert.Equal("Paixu", Engine.SceneName);
    }

    [Fact]
    public void MyHero_and_zbar_open_and_lead_back()
    {
        using var s = LoggedIn(out var me, "Knight");
        Assert.Equal("MyHero", Scene(s, "click Camera MyHeroScene"));
        Assert.Equal("Menu", Scene(s, "click Camera left"));
        Assert.Equal("zbar", Scene(s, "click Camera GetMonster"));
        Assert.Equal("MyHero", Scene(s, "click Camera backToMyhero"));
        Scene(s, "click Camera left");
        Scene(s, "click Camera GetMonster");
        Assert.Equal("Menu", Scene(s, "click Camera backToMenu"));
    }

    /// <summary>
    /// Clicks, waits 0.2 seconds for the scene to load, and returns the name of the scene then
    /// open.
    /// </summary>
    static string Scene(Session s, string click)
    {
        s.Run(click, "wait 0.2");
        return Engine.SceneName;
    }

    [Fact]
    public void Deleting_the_account_returns_to_index_for_good_and_quit_and_diamonds_answer()
    {
        using var s = LoggedIn(out var me);
        s.Run("click Camera hitzuanshi");
        Assert.Equal("购买英雄，稍后开放", Notice);
        s.Run("click Camera clearUser", "wait 1");
        Assert.Equal("Index", Engine.SceneName);
        // Deleting empties both the account file and alice's lineup file, so the restart below
        // stays on Index.
        Assert.Equal("", s.File("zhanghao.txt"));
        Assert.Equal("", s.File(me.NoID + ".txt"));
        Player.Start(s.Url, s.Data);
        s.Run("wait 1");
        Assert.Equal("Index", Engine.SceneName);
        s.Login("alice");
        // After logging in again, quiteGame must ask the engine to quit.
        s.Run("click Camera quiteGame");
        Assert.True(Engine.QuitRequested);
    }
}
