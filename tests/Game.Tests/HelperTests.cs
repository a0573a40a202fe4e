using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void A_test_button_logs_its_name_and_an_item_shows_its_card()
    {
        using var s = new Session();
        var button = new GameObject("TestButton");
        button.AddComponent<TestClickButton>();
        Assert.Contains("TestButton", s.Run("click TestButton OnClick"));
        var entry = new GameObject("entry").AddComponent<item>();
        entry.name = new GameObject("name").AddComponent<Text>();
        entry.img = new GameObject("img").AddComponent<Image>();
        entry.Show("Knight");
        Assert.Equal("Knight", entry.name.text);
        Assert.Equal("MyTexture/Knight", entry.img.sprite.name);
    }
}
