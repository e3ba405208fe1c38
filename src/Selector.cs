/*
 * A selectable, lockable UI button that picks a world or a cabin. Its lock state is saved in
 * PlayerPrefs under the GameObject's name, 0 for locked and 1 for unlocked. Unlocker reads that
 * value, or seeds it from the inspector value, and then shows or hides LockImage. On release it
 * plays a click, then opens the popup for a locked item or passes numberBag to WorldToogle
 * according to Type. Setting isSelected swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Selector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isLock;
    public int numberBag;
    public bool lockObserv;
    bool selectedValue;
    public bool isSelected
    {
        get { return selectedValue; }
        set
        {
            selectedValue = value;
            GetComponent<Image>().sprite = value ? selected : notSelected;
        }
    }

    Image img;

    public GameObject LockImage;
        
    public Sprite notSelected;
    public Sprite selected;
    public SelectType Type;

    // Use this for initialization
    void Start()
    {
        img = GetComponent<Image>();
        Unlocker();
    }

    public void Unlocker()
    {
        if (PlayerPrefs.HasKey(gameObject.name))
        {
            int savedValue = PlayerPrefs.GetInt(gameObject.name);
            isLock = savedValue == 0;
        }
        else
        {
            // On first run the inspector default is stored, so later reads agree with it.
            PlayerPrefs.SetInt(gameObject.name, isLock ? 0 : 1);
        }

        lockObserv = isLock;
        LockImage.SetActive(isLock);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Loadgame(int chooseBag)
    {
        switch (Type)
        {
            case SelectType.world:
            {
                WorldToogle.inst.SelectWorld(numberBag, this);
                break;
            }
            case SelectType.cabine:
            {
                WorldToogle.inst.SelectTrain(numberBag, this);
                break;
            }
        }
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Lerp at 0.2 gives 80 percent gray and 20 percent white as pressed feedback; release
        // swaps the order for 80 percent white.
        img.color = Color.Lerp(Color.gray, Color.white, 0.2f);
    }

    public void Selected(bool selectStatus)
    {
        isSelected = selectStatus;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SoundController.Instance.Play("click", false);

        img.color = Color.Lerp(Color.white, Color.gray, 0.2f);
        if (lockObserv)
        {
            popup.inst.Init(gameObject.name);
        }
        else
        {
            Loadgame(numberBag);
        }        
    }    
}
