/*
 * Drives the main menu through Play's text commands and checks the scene that loads, the URL
 * request that gets printed, the click sound and whether the game ends.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensTheChooseMenu()
    {
        using Play play = new Play();
        // A source with no clip yet, as GetEmptySrc expects in the pool, is passed over by name.
        SoundController.Instance.src.Insert(0, Play.Find("SoundController").AddComponent<AudioSource>());
        play.Do("tap play");
        Assert.Equal(1, EngineHost.scene);
        Assert.NotNull(Play.Find("world1"));
        // The click sound is found by its clip name among the pooled sources.
        Assert.True(SoundController.Instance.GetSrcAtName("click").isPlaying);
    }

    [Theory]
    [InlineData("more", "market://search?q=pub:NorriRel+Apps")]
    [InlineData("privacy", "this is URL on Priv police")]
    public void MenuLinksOpenTheirUrls(string button, string url)
    {
        using Play play = new Play();
        play.Do("tap " + button);
        // The URL request shows up in the console output that Play captures, as "OpenURL "
        // followed by the address.
        Assert.Contains("OpenURL " + url, play.Printed);
        // Following a link leaves the main menu, scene 0, in place.
        Assert.Equal(0, EngineHost.scene);
    }

    [Fact]
    public void EscapeOnTheMainMenuQuits()
    {
        using Play play = new Play();
        Assert.False(play.Game.Over);
        // Escape on the main menu sets Game.Over.
        play.Do("key Escape");
        Assert.True(play.Game.Over);
    }
}
