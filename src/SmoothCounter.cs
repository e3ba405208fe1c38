using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside a Text; the shown value steps toward number every frame.
/// </summary>
public class SmoothCounter : MonoBehaviour
{
    public int number;
    int shown;

    void Update()
    {
        if (shown != number)
        {
            // Steps a tenth of the way, at least one.
            int step = System.Math.Max(1, System.Math.Abs(number - shown) / 10);
            shown += number > shown ? step : -step;
        }
        GetComponent<Text>().text = "" + shown;
    }
}
