/*
 * Keeps each interface text as a two-entry array, Russian at index 0 and English at index 1, and
 * Awake sets the shared index langNum that callers use to pick an entry.
 */
using UnityEngine;



public class LanguageController : MonoBehaviour
{
    /// <summary>
    /// Starts at 1, so English entries are used until Awake runs.
    /// </summary>
    public static int langNum = 1;//язык из которого берутся тексты

    //км
    public static string[] kmS = new string[] { "\nкм", "\nkm" };
    //обучение
    public static string[] tutor1N = new string[] { "Нажми, чтобы открыть двери и впустить пассажиров", "Click to open doors and let in passengers" };
    public static string[] tutor1S = new string[] { "Нажми, чтобы закрыть двери поезда начать движение", "Click to close the doors of the train to start moving" };
    public static string[] tutor2S = new string[] { "Регулируй скорость рычагом", "Adjusts the speed with lever" };



    // Use this for initialization

    void Awake()
    {
        // Only the exact code "ru" picks Russian; any other system language falls back to English.
        if (SFun.systemLangShort().Equals("ru"))
            langNum = 0;
        else
            langNum = 1;
    }


    void Start()
    {


    }
}
