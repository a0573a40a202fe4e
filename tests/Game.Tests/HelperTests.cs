/*
 * Drives one session through a debug click, then a random match into the lineup scene, and checks
 * the printed button name and the Knight entry's text and icon sprite.
 */
using Xunit;

public class HelperTests
{
    [Fact]
    public void The_test_button_logs_its_name_and_a_card_entry_shows_its_card()
    {
        using var s = new Session();
        Assert.Contains("debug\n", s.Run("click debug OnClick"));
        s.Add("alice", "Knight");
        s.Add("bob", "Orc");
        s.Login("alice");
        s.ToPaixu();
        s.Run("click Knight Show Knight");
        Assert.Equal("Knight", Session.Text("Knight/name"));
        Assert.Equal("MyTexture/Knight", Player.Find("Knight/ItemIcon").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }
}
