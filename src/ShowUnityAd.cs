/*
 * Shows a Unity Ads rewarded placement and, when the viewer finishes it, unlocks the Selector
 * whose GameObject name was passed in. The first instance initializes the SDK with UnityKey and
 * survives scene loads, and duplicates destroy themselves. ShowAd stores the target name before
 * showing, because the result callback reads it later. Game time is paused while the ad is on
 * screen. A placement that is not ready, or a show that fails, raises a localized error toast, and
 * a skip is only logged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class ShowUnityAd : MonoBehaviour
{
    public bool UnityTestMode = false;

    public string description = "Параметры для UnityAdS";
    public string ZoneID = "rewardedVideo";
    public string UnityKey = "Введити UnityID";

    string unlockObjectName;

    public static ShowUnityAd inst;
    public static bool isInternetConnected = false;

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(gameObject);
            Advertisement.Initialize(UnityKey, UnityTestMode);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowAd(string objectName)
    {
        unlockObjectName = objectName;
        if (string.Equals(ZoneID, string.Empty))
        {
            ZoneID = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;

        if (Advertisement.IsReady(ZoneID))
        {
            Advertisement.Show(ZoneID, options);
            StartCoroutine(WaitForAd());
        }
        else
        {
            NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("ErrAds"));
        }
    }

    void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    UnlockObject();                    
                    break;
                }
            case ShowResult.Skipped:
                {
                    Debug.Log("Ad skipped. Son, I am dissapointed in you");
                    break;
                }
            case ShowResult.Failed:
                {
                    NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("ErrAds"));
                    break;
                }
        }
    }

    void UnlockObject()
    {
        // Writing 1 first makes Unlocker read the item as unlocked.
        PlayerPrefs.SetInt(unlockObjectName, 1);
        GameObject.Find(unlockObjectName).GetComponent<Selector>().Unlocker();
    }

    IEnumerator WaitForAd()
    {
        // The previous time scale is restored afterwards. The first yield gives the ad a frame to
        // start before isShowing is polled.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return null;
        while (Advertisement.isShowing)
            yield return null;
        Time.timeScale = currentTimeScale;
    }
}
