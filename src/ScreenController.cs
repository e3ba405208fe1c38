/*
 * Tracks which screens have been shown and picks the tutorial panel for the current cabin. Awake
 * sets inst and chooses tut1 when GlobalObserver reports cabin 1, and tut2 otherwise. showScreen
 * records every screen in a static list, which belongs to the class and so outlives scene loads.
 * For the game screen it also shows the first tutorial step while the tutor1 pref is 0. Back and
 * Choose set goBack, then start SoundController coroutines that stop all sounds and load scene 0
 * or 1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScreenController : MonoBehaviour
{
    public GameObject gameScreen;
    public GameObject gameMenu;
    public GameObject tutorMenu;
    public static ScreenController inst;
    public GameObject tut1;
    public GameObject tut2;
    public static List<Enums.ScreenState> screens = new List<Enums.ScreenState>();
    private int countGames;

    bool firstStart = true;
    public bool goBack = false;

    void Awake()
    {
        goBack = false;
        inst = this;
        if (GlobalObserver.inst.cabinenumber == 1)
        {
            tutorMenu = tut1;
        }

        else
        {
            tutorMenu = tut2;
        }
    }
    
    public void showScreen(Enums.ScreenState currentScreen)
    {
        switch (currentScreen)
        {
            case Enums.ScreenState.GameScreen:{

               
                // GetInt returns 0 for a key that was never set, so this holds until some code
                // stores a nonzero value. Only the first arrow is shown in this step.
                if (PlayerPrefs.GetInt("tutor1") == 0) // Первый ли раз заходим
                {
                    tutorMenu.SetActive(true);
                    SFun.getChildGameObject(tutorMenu, "tutor_img").SetActive(true);
                    SFun.getChildGameObject(tutorMenu, "tutor_text").GetComponent<Text>().text = LanguageController.tutor1N[LanguageController.langNum];
                    SFun.getChildGameObject(tutorMenu, "tutor_text").SetActive(true);
                    SFun.getChildGameObject(tutorMenu, "tutor_arrow1").SetActive(true);
                    SFun.getChildGameObject(tutorMenu, "tutor_arrow2").SetActive(false);
                    SFun.getChildGameObject(tutorMenu, "tutor_arrow3").SetActive(false);
                }

            }break;

            default:
            break;
        }

        // Screens are appended even when repeated, so the list grows with each call.
        screens.Add(currentScreen);
        firstStart = false;
    }

    public void More()
    {
        Application.OpenURL("market://search?q=pub:NorriRel+Apps");
    }



    public void Back()
    {
        goBack = true;
        StartCoroutine(SoundController.Instance.AllStop());
    }
    
    public void Choose()
    {
        goBack = true;
        StartCoroutine(SoundController.Instance.AllStopandChooseMenu());
    }
}
