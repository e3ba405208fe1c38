using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks whether to watch a rewarded ad to open a locked item. Its labels are L18n keys ShowAdDesc and do.
/// </summary>
public class popup : MonoBehaviour
{
    public static popup inst;

    public GameObject panel;
    public Button yes;
    public Button close;

    string unlockName;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        yes.onClick.AddListener(() =>
        {
            panel.SetActive(false);
            ShowUnityAd.inst.ShowAd(unlockName);
        });

        close.onClick.AddListener(() =>
        {
            panel.SetActive(false);
        });
    }

    public void Init(string name)
    {
        unlockName = name;
        panel.SetActive(true);
    }
}
