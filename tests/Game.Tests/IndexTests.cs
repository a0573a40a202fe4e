/*
 * Covers the start scene: registering, logging in, logging in at startup from the saved account,
 * and the animated title. Each test clicks Camera handlers and types into fields, then waits for
 * the server reply and scene change. It then checks the scene name, the shown windows, the saved
 * files or the static monster strings in ReadyCardAndAllCard.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class IndexTests
{
    [Fact]
    public void Register_opens_the_menu_and_a_taken_name_shows_regerror()
    {
        using var s = new Session();
        s.Add("bob");
        // bob already exists on the server, so registering that name again must show regerror and
        // not the login error.
        s.Run("click Camera openLoginWindow", "type Username bob", "type Password pw", "click Camera RegButton", "wait 0.5");
        Assert.True(Session.Shown("ErrorWindow/Content/regerror"));
        Assert.False(Player.Find("ErrorWindow/Content/error").activeSelf);
        s.Run("click Camera closeErrorWindow", "type Username alice", "click Camera RegButton", "wait 1");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal("alice", Session.Text("username"));
        Assert.Equal("alice,pw\n", s.File("zhanghao.txt"));
        // Outside Windows, the saved account file must allow only owner read and write.
        Assert.True(System.OperatingSystem.IsWindows() || File.GetUnixFileMode(s.SavedPath("zhanghao.txt")) == (UnixFileMode.UserRead | UnixFileMode.UserWrite));
    }

    [Fact]
    public void Login_with_a_wrong_password_shows_error_and_the_right_one_opens_the_menu()
    {
        using var s = new Session();
        s.Add("alice", "Knight");
        s.Run("click Camera openLoginWindow");
        Assert.True(Session.Shown("loginwindow"));
        s.Login("alice", "nope");
        Assert.True(Session.Shown("ErrorWindow/Content/error"));
        Assert.False(Player.Find("ErrorWindow/Content/regerror").activeSelf);
        s.Run("click Camera closeErrorWindow", "click Camera closedLoginwindow");
        Assert.False(Session.Shown("ErrorWindow") || Session.Shown("loginwindow"));
        s.Login("alice");
        Assert.Equal("Menu", Engine.SceneName);
        // The login reply stores alice's one monster as name,cost,power,life with a trailing dash,
        // here Knight,3,10,60-.
        Assert.Equal("Knight,3,10,60-", ReadyCardAndAllCard.LoginBackMonsterValue);
    }

    [Fact]
    public void The_saved_account_logs_in_again_at_start()
    {
        using var s = new Session();
        s.Add("alice");
        s.Login("alice");
        // Restarting the player on the same data folder must use zhanghao.txt to log in without
        // any clicks.
        Player.Start(s.Url, s.Data);
        s.Run("wait 1");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal("alice", Session.Text("username"));
        // A Windows line ending in the saved file must still yield a login.
        File.WriteAllText(s.SavedPath("zhanghao.txt"), "alice,pw\r\n");
        Player.Start(s.Url, s.Data);
        s.Run("wait 1");
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void Title_pulses_turns_colour_and_bobs()
    {
        using var s = new Session();
        float y = Player.Find("UpArrow").transform.position.y;
        s.Run("wait 1.5");
        Assert.True(Player.Find("Title").transform.localScale.x < 1);
        Assert.True(Player.Find("LeftLight").GetComponent<UnityEngine.UI.Image>().color.r < 0.9f);
        Assert.NotEqual(y, Player.Find("UpArrow").transform.position.y);
    }
}
