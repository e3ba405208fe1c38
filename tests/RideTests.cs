/*
 * Runs whole rides from the main menu and checks what the ride scene builds for each world and
 * cabin. It also covers how the lever, brake, doors and lamps act, how track and scenery are laid
 * ahead and removed behind, and the first ride's tutorial. Leaving the ride and the saved totals
 * after a restart are checked last. Positions are read along the camera's z axis.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Enums;

public class RideTests
{
    /// <summary>
    /// Each row gives a world and cabin, then the expected station sprite, bell clip, gauge object
    /// and gauge reading. The reading is a needle's z rotation to one decimal, or the MPH text for
    /// the cabin 2 row.
    /// </summary>
    [Theory]
    [InlineData(1, 1, "station", "bell", "speed_arrow", "45.0")]
    [InlineData(4, 3, "station_space", "bellS", "speed_arrow", "138.0")]
    [InlineData(5, 2, "station_ocean", "bellO", "mphwriter", "0\n MPH")]
    public void ChoosingAWorldThenACabinStartsThatRide(int world, int cabin, string station, string bell, string gauge, string shows)
    {
        using Play play = new Play();
        play.Ride(world, cabin);
        Assert.Equal(2, EngineHost.scene);
        Assert.Equal("sky" + world, Play.Find("camera").GetComponent<Skybox>().material.name);
        TerrainData ground = Play.Find("camera").GetComponent<MainController>().roadList[0].GetComponent<Terrain>().terrainData;
        // The terrain alphamap sampled at (3,3) must weigh 1 on layer world - 1 and 0 on the other
        // five layers, so world 4 gives 0,0,0,1,0,0.
        Assert.Equal(Enumerable.Range(0, 6).Select(l => l == world - 1 ? 1f : 0f), Enumerable.Range(0, 6).Select(l => ground.GetAlphamaps(3, 3, 1, 1)[0, 0, l]));
        Assert.Equal(station, Play.Active("station")[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(SoundController.Instance.GetSrcAtName(bell).isPlaying);
        // The gauge's parent shows which cabin was built.
        Assert.Equal("cabin" + cabin, Play.Find(gauge).transform.parent.name);
        Assert.Equal(shows, gauge == "mphwriter" ? Play.Text(gauge) : Play.Find(gauge).transform.rotation.eulerAngles.z.ToString("F1"));
    }

    [Fact]
    public void TheLeverDrivesTheTrainAndTheKmCountFromTheSavedTotal()
    {
        using Play play = new Play();
        // With a saved total of 12, the label starts at 12, and passing z 1000 raises both label
        // and PlayerPrefs to 13. The short wait lets the update run after the crossing.
        PlayerPrefs.SetInt("countkm", 12);
        play.Ride(1, 1);
        Assert.Equal("12\nkm", Play.Text("countkm"));
        play.Do("slide speed_slider 100");
        play.WaitUntil(() => Play.Z > 1000);
        play.Do("wait 0.1");
        Assert.Equal("13\nkm", Play.Text("countkm"));
        Assert.Equal(13, PlayerPrefs.GetInt("countkm"));
    }

    [Fact]
    public void TheEmergencyBrakeStopsTheTrain()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        play.Do("slide speed_slider 100", "wait 5", "press stop_button", "wait 3");
        float z = Play.Z;
        play.Do("wait 1");
        Assert.Equal(0, Play.Speed);
        // One more second of braking must change neither speed nor position, so the brake holds
        // the train while pressed.
        Assert.Equal(z, Play.Z);
        // The lever is still at 100, so releasing the button lets the train move again.
        play.Do("release stop_button", "wait 1");
        Assert.True(Play.Speed > 0);
    }

    [Fact]
    public void TrackAndSceneryAreLaidAheadAndHiddenBehind()
    {
        using Play play = new Play();
        play.Ride(2, 1);
        play.Do("slide speed_slider 100", "wait 40");
        float z = Play.Z;
        foreach (string laid in new[] { "rail", "w2_thing", "ground", "sign", "station" })
            Assert.Contains(Play.Active(laid), o => o.transform.position.z > z + 100);
        GameObject[] kept = EngineHost.Objects.Where(o => o.activeInHierarchy && o.transform.parent == Play.Find("gameScreen").transform).ToArray();
        // Active children of gameScreen more than 100 units behind must be gone, except ground.
        // Stations are checked among all objects, active or not.
        Assert.DoesNotContain(kept, o => o.transform.position.z + 100 < z && !o.name.StartsWith("ground"));
        Assert.DoesNotContain(EngineHost.Objects, o => o.name.StartsWith("station") && o.transform.position.z + 100 < z);
    }

    [Fact]
    public void NearAStationTheStopLampThenTheStationLampLight()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        // At the start the station lamp is lit, and no lamp is lit past z 100. From 800 before z
        // 2550 the stop lamp lights, and from 50 before that mark the station lamp.
        Assert.Equal(new[] { "lamp_station" }, Lit());
        play.Do("slide speed_slider 100");
        play.WaitUntil(() => Play.Z > 100);
        Assert.Empty(Lit());
        play.WaitUntil(() => Play.Z >= 2550 - 800);
        Assert.Equal(new[] { "lamp_stop" }, Lit());
        play.WaitUntil(() => Play.Z >= 2550 - 50);
        Assert.Equal(new[] { "lamp_station" }, Lit());
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a lamp counts as lit when its object is
    /// active.
    /// </summary>
    static string[] Lit() => new[] { "lamp_door", "lamp_stop", "lamp_station" }.Where(l => Play.Find(l) != null).ToArray();

    [Fact]
    public void AtAStationTheDoorsLetPassengersOnAndTheTrainGoes()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        // Opening the doors right after starting stops the train and enters Station.
        play.Do("slide speed_slider 100", "wait 0.5", "tap open_doors");
        Assert.Equal(0, Play.Speed);
        Assert.Equal(TrainState.Station, MainController.trainState);
        play.Do("wait 1.3");
        Assert.Equal(0, MainController.countpasstrain);
        play.Do("wait 0.3");
        // Passengers board between 1.3 and 1.6 seconds after the tap, 300 to 999 of them, while
        // the travelled total stays 0 at this first station.
        Assert.InRange(MainController.countpasstrain, 300, 999);
        Assert.Equal(0, PlayerPrefs.GetInt("countpasstravel"));
        play.Do("wait 3");
        Assert.Equal("" + MainController.countpasstrain, Play.Text("countpasstrain"));
        Assert.Equal("0", Play.Text("countpasstravel"));
        Assert.Equal(new[] { "lamp_door" }, Lit());

        // Closing the doors returns the state to Move within 1.6 seconds with the first traffic
        // light green, and a second later the train is moving.
        play.Do("tap close_doors", "wait 1.6");
        Assert.Equal(TrainState.Move, MainController.trainState);
        Assert.True(SFun.getChildGameObject(Play.Active("traffic_light")[0], "green_light").activeSelf);
        play.Do("wait 1");
        Assert.True(Play.Speed > 0);
    }

    [Fact]
    public void TheFirstRidesTutorialGoesStepByStepAndStaysHidden()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        // Tutorial texts are compared at index 1, matching the langNum of 1 that Play sets.
        Assert.Equal(LanguageController.tutor1N[1], Play.Text("tutor_text"));
        Assert.NotNull(Play.Find("tutor_arrow1"));
        play.Do("tap open_doors", "wait 2");
        Assert.Equal(LanguageController.tutor1S[1], Play.Text("tutor_text"));
        Assert.NotNull(Play.Find("tutor_arrow2"));
        play.Do("tap close_doors", "wait 2");
        Assert.Equal(LanguageController.tutor2S[1], Play.Text("tutor_text"));
        Assert.NotNull(Play.Find("tutor_arrow3"));
        play.Do("slide speed_slider 40");
        // Moving the lever ends the tutorial, and a second ride must not bring it back.
        Assert.Null(Play.Find("tut1"));
        play.Do("tap Back", "tap play", "tap world1", "tap train1");
        Assert.Equal(2, EngineHost.scene);
        Assert.Null(Play.Find("tut1"));
    }

    [Theory]
    [InlineData("Back", 0)]
    [InlineData("Choose", 1)]
    public void BackAndChooseLeaveTheRideWithAllSoundsStopped(string button, int scene)
    {
        using Play play = new Play();
        play.Ride(1, 1);
        // The beep tap starts the way sound, so there is a playing sound to stop.
        play.Do("slide speed_slider 100", "wait 5", "tap beep");
        Assert.True(SoundController.Instance.GetSrcAtName("way").isPlaying);
        play.Do("tap " + button);
        Assert.Equal(scene, EngineHost.scene);
        // Only the click from the button tap itself may still be playing.
        Assert.DoesNotContain(SoundController.Instance.src, s => s.isPlaying && s.clip.name != "click");
    }

    [Fact]
    public void TheTotalsSurviveARestart()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        play.Do("tap open_doors", "wait 2", "tap close_doors", "wait 2", "slide speed_slider 100");
        play.WaitUntil(() => Play.Z >= 2550 - 45);
        play.Do("tap open_doors", "wait 2");
        int travelled = PlayerPrefs.GetInt("countpasstravel");
        Assert.InRange(travelled, 300, 999);

        play.Restart();
        play.Ride(1, 1);
        play.Do("wait 3");
        Assert.Equal("" + travelled, Play.Text("countpasstravel"));
        // Opening the doors near the next station adds the passengers on board to countpasstravel.
        // Restart clears static state but keeps PlayerPrefs, so the new ride shows that total and
        // the 2 km driven.
        Assert.Equal("2\nkm", Play.Text("countkm"));
    }
}
