/*
 * Rides through several worlds with the speed lever, the emergency brake and camera messages. The
 * tests check that the train comes to rest, where scenery stands near stations, what a Reset
 * clears, how fast track is laid after a stop and that the km total survives a reset.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Enums;

public class RideMendTests
{
    [Fact]
    public void WithTheLeverBackAtZeroTheTrainComesToRest()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        // After the lever goes from 50 back to 0, ten seconds must bring the speed to exactly zero
        // and the state back to None.
        play.Do("slide speed_slider 50", "wait 5", "slide speed_slider 0", "wait 10");
        Assert.Equal(0, Play.Speed);
        Assert.Equal(TrainState.None, MainController.trainState);
    }

    [Fact]
    public void NoSceneryStandsNearerThanTwoStepsToAStation()
    {
        using Play play = new Play();
        play.Ride(3, 1);
        play.Do("slide speed_slider 100", "wait 45");
        float[] stations = Play.Active("station").Select(s => s.transform.position.z).ToArray();
        Assert.True(stations.Length >= 2 && Play.Z > 2550);
        // For each active world-3 scenery object this takes its distance to the nearest station,
        // then the smallest of those distances, which must be exactly 100.
        float nearest = Play.Active("w3_thing").Min(o => stations.Min(z => Math.Abs(o.transform.position.z - z)));
        Assert.Equal(50 * 2, nearest);
    }

    [Fact]
    public void ResetInWorldSixPutsAllSceneryBack()
    {
        using Play play = new Play();
        play.Ride(6, 1);
        play.Do("slide speed_slider 100", "wait 5");
        Assert.NotEmpty(Play.Active("w6_thing"));
        play.Do("send camera Reset");
        Assert.Empty(Play.Active("w6_thing"));
    }

    static float TrackEnd => Play.Active("rail").Max(r => r.transform.position.z);

    [Fact]
    public void AfterABrakeToAStopTheTrackIsLaidAtOnePaceAgain()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        float start = TrackEnd;
        play.Do("slide speed_slider 100", "wait 10");
        float first = TrackEnd - start;
        play.Do("press stop_button");
        play.WaitUntil(() => Play.Speed == 0);
        play.Do("wait 1");
        start = TrackEnd;
        play.Do("release stop_button", "wait 10");
        // Track laid in ten seconds after the stop must lie between half and all of what the first
        // ten seconds from rest laid. If first is 400, the second span must fall within 200 to
        // 400.
        Assert.InRange(TrackEnd - start, first / 2, first);
    }

    [Fact]
    public void ResetKeepsTheKmDrivenInTheSavedTotal()
    {
        using Play play = new Play();
        play.Ride(1, 1);
        play.Do("slide speed_slider 100", "wait 40");
        int driven = PlayerPrefs.GetInt("countkm");
        Assert.True(driven >= 1);
        // setTrain rebuilds the ride after Reset, and both the saved count and the label must
        // still hold the km driven before it.
        play.Do("send camera Reset", "wait 1", "send camera setTrain", "wait 0.1");
        Assert.Equal(driven, PlayerPrefs.GetInt("countkm"));
        Assert.Equal(driven + "\nkm", Play.Text("countkm"));
    }
}
