using UnityEngine;
using System.Globalization;
using System.Linq;

public static class SFun
{
    /// <summary>
    /// The descendant with this name, inactive ones included, or null.
    /// </summary>
    public static GameObject getChildGameObject(GameObject parent, string name)
    {
        foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
        {
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Walks level parents up from go; level 0 gives go itself.
    /// </summary>
    public static GameObject getParentGameObject(GameObject go, int level)
    {
        for (int i = 0; i < level; i++)
        {
            go = go.transform.parent.gameObject;
        }
        return go;
    }

    /// <summary>
    /// Two-letter ISO 639-1 code of the system language, for example "ru" or "en".
    /// </summary>
    public static string systemLangShort()
    {
        string lang = Application.systemLanguage.ToString();
        CultureInfo culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == lang);
        return culture != null ? culture.TwoLetterISOLanguageName : "en";
    }

    /// <summary>
    /// Paints the whole terrain with splat layer index: it gets weight 1 everywhere, the other layers 0.
    /// </summary>
    public static void LoadTerrain(TerrainData data, int index)
    {
        float[,,] maps = new float[data.alphamapHeight, data.alphamapWidth, data.alphamapLayers];
        for (int y = 0; y < data.alphamapHeight; y++)
        {
            for (int x = 0; x < data.alphamapWidth; x++)
            {
                maps[y, x, index] = 1;
            }
        }
        data.SetAlphamaps(0, 0, maps);
    }
}
