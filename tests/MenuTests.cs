using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensTheChooseMenu()
    {
        using Play play = new Play();
        play.Do("tap play");
        Assert.Equal(1, EngineHost.scene);
        Assert.NotNull(Play.Find("world1"));
    }

    [Theory]
    [InlineData("more", "market://search?q=pub:NorriRel+Apps")]
    [InlineData("privacy", "this is URL on Priv police")]
    public void MenuLinksOpenTheirUrls(string button, string url)
    {
        using Play play = new Play();
        play.Do("tap " + button);
        Assert.Contains("OpenURL " + url, play.Printed);
        Assert.Equal(0, EngineHost.scene);
    }

    [Fact]
    public void EscapeOnTheMainMenuQuits()
    {
        using Play play = new Play();
        Assert.False(play.Game.Over);
        play.Do("key Escape");
        Assert.True(play.Game.Over);
    }
}
