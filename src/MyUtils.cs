/*
 * Extension helpers shared by the game: picking an element or an audio source from a collection,
 * blending an Image's color toward a target, and storing booleans in PlayerPrefs as 1 or 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

public static class MyUtils
{
    /// <summary>
    /// Returns default for an empty collection. Random.Range with int bounds excludes list.Count,
    /// so each index from 0 to Count-1 can be picked.
    /// </summary>
    public static T RandomElement<T>(this ICollection<T> list)
    {
        if (list.Count < 1)
            return default(T);
        return list.ElementAt(UnityEngine.Random.Range(0, list.Count));
    }
    public static AudioSource GetElementAtName(this ICollection<AudioSource> list, string name)
    {
        if (list.Count < 1)
            return null;
        // Returns null when no source has a clip with this name; sources with no clip are passed
        // over.
        return list.FirstOrDefault(s => s.clip != null && s.clip.name == name);
    }

    public static AudioSource GetEmptySrc(this ICollection<AudioSource> list)
    {
        if (list.Count < 1)
            return null;
        return list.FirstOrDefault(s => s.clip == null);
    }

    public static AudioSource GetNotPlaying(this ICollection<AudioSource> list)
    {
        if (list.Count < 1)
            return null;
        return list.FirstOrDefault(s => !s.isPlaying);
    }

    /// <summary>
    /// The weight is absolute, not a duration: 0 gives pure gray, 1 keeps the current color, and
    /// 0.25 gives 75 percent gray. Calling it each frame eases the color toward gray.
    /// </summary>
    public static void ToGray(this Image img, float time)
    {
        Color previous = img.color;
        img.color = Color.Lerp(Color.gray, previous, time);
    }

    public static void ToWhite(this Image img, float time)
    {
        Color previous = img.color;
        img.color = Color.Lerp(Color.white, previous, time);
    }

    public static void ToColor(this Image img, Color color, float time)
    {
        Color previous = img.color;
        img.color = Color.Lerp(color, previous, time);
    }

    public static void SaveBool(string name, bool value)
    {
        int intValue = ((value) ? 1 : 0);
        PlayerPrefs.SetInt(name, intValue);
    }

    /// <summary>
    /// A missing key is written as false before returning, so the key exists afterwards. Any stored
    /// value other than 1 reads as false.
    /// </summary>
    public static bool LoadBool(string name)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            SaveBool(name, false);
            return false;
        }
        else
        {
            int gottenValue = PlayerPrefs.GetInt(name);
            return gottenValue == 1;
        }
    }
}
