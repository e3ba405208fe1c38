using UnityEngine;

/// <summary>
/// Persistent singleton that carries the choices of the choose menu into the ride.
/// </summary>
public class GlobalObserver : MonoBehaviour
{
    public static GlobalObserver inst;

    /// <summary>
    /// Chosen world, 1 to 6.
    /// </summary>
    public int worldNumber = 1;
    /// <summary>
    /// Chosen cabin, 1 to 3.
    /// </summary>
    public int cabinenumber = 1;

    void Awake()
    {
        // The first instance keeps itself across scenes; any later copy destroys itself.
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
