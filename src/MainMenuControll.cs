/*
 * Drives the main menu. Start keeps the screen awake and wires three buttons, each playing the
 * click sound first. One loads scene index 1 and tells the ad controller a scene is loading, and
 * the other two open the configured URLs. Escape, which is the Android back key, quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MainMenuControll : MonoBehaviour {

    public Button _Do;
    public Button _More;
    public Button _PrivPolice;
    public string URL_PrivatePolice = "this is URL on Priv police";
    public string URL_MORE_GAMES = "market://search?q=pub:NorriRel+Apps";

    void Start()
    {
        // Keeps the display from dimming or locking while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        _Do.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click", false);
            SceneManager.LoadScene(1);
            AdMobController.Instance.SceneLoading();
        });

        _More.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click", false);
            Application.OpenURL(URL_MORE_GAMES);
        });

        _PrivPolice.onClick.AddListener(()=>
        {
            SoundController.Instance.Play("click", false);
            Application.OpenURL(URL_PrivatePolice);
        });
    }
	// Update is called once per frame
	void Update ()
    {
	    if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
	}
}
