/*
 * Matches a sibling Text's font size to its RectTransform's height, truncated to an int, each time
 * a positive height is measured.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontFitter : MonoBehaviour 
{
    int height = 0;

    void Update()
    {
        // Zero means not yet measured, and it stays zero until layout reports a positive height,
        // so measuring repeats every frame until then.
        if (height == 0) 
        {
            height = (int)GetComponent<RectTransform>().rect.height;
            if (height > 0) 
            {
                GetComponent<Text>().fontSize = height;
            }            
        }
    }

    public void SetSize()
    {
        height = (int)GetComponent<RectTransform>().rect.height;
        if (height > 0)
        {
            GetComponent<Text>().fontSize = height;
        }
    }
}
