/*
 * Xunit tests that drive the game through a Play session with text commands, then check scene
 * objects, Time.timeScale, a saved image and the printed text in which the Android calls appear.
 * The ad test runs once for each ad outcome and restarts the session to see whether world4's
 * unlock lasted.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsAndAndroidTests
{
    [Theory]
    [InlineData("finished", false, false)]
    [InlineData("skipped", true, false)]
    [InlineData("failed", true, true)]
    public void ALockedWorldOpensOnlyAfterAFinishedAd(string outcome, bool locked, bool toast)
    {
        using Play play = new Play();
        play.Do("tap play", "tap world4");
        Assert.NotNull(Play.Find("popup_panel"));
        play.Do("ad " + outcome);
        Play.Find("yes").GetComponent<Button>().onClick.Invoke();
        // Pressing yes leaves the game paused at time scale 0. A wait of 0.1 s is enough, for
        // every outcome, for it to resume and close the popup.
        Assert.Equal(0, Time.timeScale);
        play.Do("wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("popup_panel"));
        Assert.Equal(toast, play.Printed.Contains("Native.ShowToast(\"Failed to load the video. Check internet connection\", true)"));

        // After the restart, only the "finished" outcome has cleared world4's lock image and
        // stopped the popup from reopening.
        play.Restart();
        play.Do("tap play", "tap world4");
        Assert.Equal(locked, SFun.getChildGameObject(Play.Find("world4"), "LockImage").activeSelf);
        Assert.Equal(locked, Play.Find("popup_panel") != null);
    }

    /// <summary>
    /// This takes the last matching line, so each check sees only the most recent share.
    /// </summary>
    static string Intent(Play play) => play.Printed.Split('\n').Last(l => l.Contains("startActivity"));

    [Fact]
    public void SharingSendsTheTextOrTheSavedImageThroughAnIntent()
    {
        using Play play = new Play();
        play.Do("send Share OnShareSimpleText Drive with me");
        Assert.Contains("setType(\"text/plain\"), putExtra(\"EXTRA_TEXT\", \"Drive with me\")", Intent(play));

        play.Do("send Share OnShareTextWithImage My train|ride");
        string png = Path.Combine(play.Data, "ride.png");
        Assert.Equal(16, BigGustave.Png.Open(File.ReadAllBytes(png)).Width);
        Assert.Contains("putExtra(\"EXTRA_STREAM\", android.net.Uri.fromFile(java.io.File(\"" + png + "\")))", Intent(play));
    }

    [Fact]
    public void ALongToastReachesThePluginWithItsFlagSet()
    {
        using Play play = new Play();
        play.Do("send NativeFeatues ShowLongToast Hello");
        Assert.Contains("[Android] ozgurgorgulu.unitydeviceinfoplugin.Native.ShowToast(\"Hello\", true)", play.Printed);
    }
}
