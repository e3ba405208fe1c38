/*
 * Checks script pieces apart from a full ride: labels by device language, the world selectors'
 * lock state saved in PlayerPrefs, the GOStack pool and the bool helpers over PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    [Theory]
    [InlineData("en-US", "Privacy Policy", 1)]
    [InlineData("ru-RU", "Политика Конфеденциальности", 0)]
    [InlineData("uk-UA", "Политика Конфеденциальности", 1)]
    public void LabelsAndTextsFollowTheDeviceLanguage(string language, string privacy, int langNum)
    {
        using Play play = new Play(language);
        Assert.Equal(privacy, Play.Text("privacy_label"));
        // A missing key gives the text "parse error" rather than an exception.
        Assert.Equal("parse error", Localization.inst.GetString("no such key"));
        // Only "ru" picks the Russian texts of LanguageController.
        Assert.Equal(langNum, LanguageController.langNum);
    }

    [Fact]
    public void SelectorReadsItsLockFromAndSavesItUnderItsName()
    {
        using Play play = new Play();
        PlayerPrefs.SetInt("world5", 1);
        play.Do("tap play");
        // Opening the chooser saves each selector's lock under its own name. world4, never
        // unlocked here, saves 0, and world1 saves 1 without being set. The -1 default shows the
        // key was written.
        Assert.Equal(0, PlayerPrefs.GetInt("world4", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("world1", -1));
        Assert.True(SFun.getChildGameObject(Play.Find("world4"), "LockImage").activeSelf);
        Assert.False(SFun.getChildGameObject(Play.Find("world5"), "LockImage").activeSelf);
    }

    [Fact]
    public void GOStackHandsOutInactiveCopiesReusesThemAndGrowsByOne()
    {
        using Play play = new Play();
        GameObject parent = new GameObject("pool");
        GOStack stack = new GOStack(parent, EngineHost.MakePrefab(new GameObject("thing")), 2);
        GameObject first = stack.Get();
        Assert.False(first.activeSelf);
        Assert.Same(first, stack.Get());
        first.SetActive(true);
        GameObject second = stack.Get();
        second.SetActive(true);
        GameObject third = stack.Get();
        // The pool is made with two copies. Get returns an inactive one, the same one until it is
        // activated. With both active, a third copy is added under the parent, so the children
        // come out first, second, third. Reset then deactivates them.
        Assert.Equal(new[] { first, second, third }, parent.GetComponentsInChildren<Transform>(true)[1..].Select(t => t.gameObject));
        stack.Reset();
        Assert.False(first.activeSelf || second.activeSelf);
    }

    [Fact]
    public void LoadBoolWritesFalseForAMissingKey()
    {
        using Play play = new Play();
        // Reading a missing key returns false and also stores that key.
        Assert.False(MyUtils.LoadBool("sound"));
        Assert.True(PlayerPrefs.HasKey("sound"));
        MyUtils.SaveBool("sound", true);
        Assert.True(MyUtils.LoadBool("sound"));
    }
}
