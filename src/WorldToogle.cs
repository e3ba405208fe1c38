using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller of the choose menu; its Selectors sit among its children.
/// </summary>
public class WorldToogle : MonoBehaviour
{
    public static WorldToogle inst;

    void Awake()
    {
        inst = this;
    }

    public void SelectWorld(int number, Selector s)
    {
        GlobalObserver.inst.worldNumber = number;
        ShowSelected(s);
    }

    /// <summary>
    /// Choosing the cabin starts the ride.
    /// </summary>
    public void SelectTrain(int number, Selector s)
    {
        GlobalObserver.inst.cabinenumber = number;
        ShowSelected(s);
        SceneManager.LoadScene(2);
        AdMobController.Instance.SceneLoading();
    }

    void ShowSelected(Selector s)
    {
        foreach (Selector other in GetComponentsInChildren<Selector>(true))
        {
            if (other.Type == s.Type)
            {
                other.Selected(other == s);
            }
        }
    }
}
