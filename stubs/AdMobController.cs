// Stand-in for the AdMob ad service's controller: a persistent singleton that only says in the console
// that an interstitial ad would be shown for a scene load.
using UnityEngine;

public class AdMobController : MonoBehaviour
{
    public static AdMobController Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SceneLoading()
    {
        Debug.Log("[AdMob] an interstitial ad would be shown for this scene load");
    }
}
