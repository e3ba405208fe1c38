/*
 * Picks this sprite's background from GlobalObserver's world number. World 4 gets Space and world
 * 5 gets ocean, both scaled by 5 on x and y, and any other world gets NotSpace at its existing
 * scale.
 */
using UnityEngine;

public class StationChoose : MonoBehaviour {

    public Sprite NotSpace;
    public Sprite Space;
    public Sprite ocean;

    // Use this for initialization
    void Start ()
    {
        switch(GlobalObserver.inst.worldNumber)
        {
            case 4:GetComponent<SpriteRenderer>().sprite = Space; GetComponent<Transform>().localScale = new Vector3(5, 5, 1);  break;
            case 5:GetComponent<SpriteRenderer>().sprite = ocean; GetComponent<Transform>().localScale = new Vector3(5, 5, 1);  break;
            default:GetComponent<SpriteRenderer>().sprite = NotSpace;break;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
