using UnityEngine;
using System.Collections.Generic;

public class Randomize : MonoBehaviour {

    public List<Sprite> spList;

	// Use this for initialization
	void Start ()
    {
        Sprite randomSprite = spList.RandomElement();
        // A "wolf" sprite resets the scale to 1; other sprites keep the scale set in the scene. An
        // empty list gives null and this line throws.
        if(randomSprite.name == "wolf")
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        GetComponent<SpriteRenderer>().sprite = randomSprite;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
