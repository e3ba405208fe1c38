using UnityEngine;
using UnityEngine.UI;

public class ImageLocalizer: MonoBehaviour {

    public Sprite russian;

    // Use this for initialization
    void Start () {
        // Only a Russian system language swaps the sprite; every other language keeps the sprite
        // set in the scene.
        if (Application.systemLanguage.ToString() == "Russian")
        {
            GetComponent<Image>().sprite = russian;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
