using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, as a Unity game does, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the game through the example's scenes and commands, in its own data folder.</summary>
public sealed class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly CultureInfo culture = CultureInfo.CurrentUICulture;
    public readonly string Data = Directory.CreateTempSubdirectory("train-driver-test").FullName;
    public Game Game;

    public Play(string language = "en-US")
    {
        CultureInfo.CurrentUICulture = new CultureInfo(language);
        Console.SetOut(output);
        Restart();
    }

    /// <summary>A new start of the program: static state is gone, PlayerPrefs stay.</summary>
    public void Restart()
    {
        MainController.countpasstrain = 0;
        LanguageController.langNum = 1;
        Game = new Game(Data, 7);
    }

    public string Printed => output.ToString();

    public void Do(params string[] lines)
    {
        foreach (string line in lines) Game.Run(line);
    }

    /// <summary>From the main menu to the ride in that world and cabin, both unlocked before.</summary>
    public void Ride(int world, int cabin)
    {
        PlayerPrefs.SetInt("world" + world, 1);
        PlayerPrefs.SetInt("train" + cabin, 1);
        Do("tap play", "tap world" + world, "tap train" + cabin, "wait 0.1");
    }

    public void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 600 && !condition(); i++) Game.Wait(0.1f);
        Assert.True(condition());
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static float Z => Find("camera").transform.position.z;

    public static float Speed =>
        (float)typeof(MainController).GetField("speedCamera", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find("camera").GetComponent<MainController>());

    public static GameObject[] Active(string prefix) =>
        EngineHost.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix)).ToArray();

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = culture;
        Directory.Delete(Data, true);
    }
}
