// The game's three scenes, built in code with the objects, components and inspector values that the
// scenes hold, since Unity's scene files are not here. Art is blank placeholder sprites.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Pointer down and up wired to the scene's handlers, as an EventTrigger does in the editor.</summary>
public class PointerEvents : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Both events are created along with the component, so Hold can add listeners straight after
    /// AddComponent.
    /// </summary>
    public UnityEvent down = new UnityEvent();
    public UnityEvent up = new UnityEvent();

    public void OnPointerDown(PointerEventData eventData) { down.Invoke(); }
    public void OnPointerUp(PointerEventData eventData) { up.Invoke(); }
}

/// <summary>
/// Each builder runs inside EngineHost.LoadScene; the scripts it adds get Awake only after it
/// returns, and only on objects that are active in the hierarchy.
/// </summary>
public static class Scenes
{
    /// <summary>Sound clips by name and length in seconds: the plain set, the world-4 set and the world-5 set.</summary>
    static readonly (string, float)[] clips =
    {
        ("click", 0.2f), ("bell", 2f), ("peoples", 3f), ("switch", 0.3f), ("door", 1.5f), ("stop", 2f), ("horn", 1.5f), ("way", 4f),
        ("bellS", 2f), ("peopleS", 3f), ("switchS", 0.3f), ("doorS", 1.5f), ("stopS", 2f), ("hornS", 1.5f), ("wayS", 4f),
        ("bellO", 2f), ("peoplesO", 3f), ("switchO", 0.3f), ("doorO", 1.5f), ("stopO", 2f), ("hornO", 1.5f), ("wayO", 4f),
    };

    /// <summary>How many scenery prefabs each world's list holds: every index addBlock draws for it.</summary>
    static readonly int[] sceneryCounts = { 17, 14, 41, 9, 21, 31 };

    public static void Register()
    {
        // Index 2 is the scene that WorldToogle.SelectTrain loads; Game loads 0 at start.
        EngineHost.RegisterScene(0, MainMenu);
        EngineHost.RegisterScene(1, ChooseMenu);
        EngineHost.RegisterScene(2, Ride);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        // An object made inactive here gets no Awake at load, because EngineHost.Wake skips
        // inactive objects.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "", string key = null)
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        if (key != null) label.gameObject.AddComponent<L18n>().key = key;
        return label;
    }

    static Image Picture(string name, GameObject parent, bool active = true)
    {
        Image image = Obj(name, parent, active).AddComponent<Image>();
        // Each picture gets its own blank 64 by 64 sprite named after its object, so show can tell
        // pictures apart by sprite name.
        image.sprite = new Sprite(name, 64, 64);
        return image;
    }

    static Button Tap(string name, GameObject parent, UnityAction onClick = null)
    {
        // Buttons are built on Picture, so each one has an Image as well.
        Button button = Picture(name, parent).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static PointerEvents Hold(GameObject go, UnityAction down, UnityAction up)
    {
        PointerEvents events = go.AddComponent<PointerEvents>();
        events.down.AddListener(down);
        events.up.AddListener(up);
        return events;
    }

    static GameObject Prefab(string name, float width, float height, float depth = 0)
    {
        GameObject go = new GameObject(name);
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(name, width, height);
        // The bounds are centred on the origin and span width, height and depth: rail is 8 by 1 by
        // 20.
        renderer.bounds = new Bounds(new Vector3(), new Vector3(width, height, depth));
        // MakePrefab takes the object out of the scene list, so its scripts run only in clones.
        return EngineHost.MakePrefab(go);
    }

    static void MainMenu()
    {
        SoundController sound = Obj("SoundController").AddComponent<SoundController>();
        sound.src = new List<AudioSource>();
        sound.clip = clips.Select(c => new AudioClip(c.Item1, c.Item2)).ToList();
        // GlobalObserver's Awake calls DontDestroyOnLoad on itself, so the choices it holds reach
        // the ride.
        Obj("GlobalObserver").AddComponent<GlobalObserver>();
        Obj("AdMobController").AddComponent<AdMobController>();
        Obj("NativeFeatues").AddComponent<NativeFeatues>();
        Obj("ShowUnityAd").AddComponent<ShowUnityAd>();
        Share share = Obj("Share").AddComponent<Share>();
        Obj("LanguageController").AddComponent<LanguageController>();

        GameObject canvas = Obj("Canvas");
        Picture("logo", canvas).gameObject.AddComponent<ImageLocalizer>().russian = new Sprite("logo_ru", 64, 64);
        MainMenuControll menu = Obj("MainMenu", canvas).AddComponent<MainMenuControll>();
        menu._Do = Tap("play", canvas);
        menu._More = Tap("more", canvas);
        menu._PrivPolice = Tap("privacy", canvas);
        Text privacy = Label("privacy_label", menu._PrivPolice.gameObject, key: "PrivPolice");
        // The privacy label gets a 300 by 40 RectTransform for its FontFitter.
        privacy.gameObject.AddComponent<RectTransform>().rect = new Rect(0, 0, 300, 40);
        privacy.gameObject.AddComponent<FontFitter>();
        // The lambda keeps the Share component made above, so tapping share passes it this fixed
        // text.
        Button shareButton = Tap("share", canvas, () => share.OnShareSimpleText("I drive trains! Real Train Driver"));
        Label("share_label", shareButton.gameObject, key: "share");
    }

    static void ChooseMenu()
    {
        GameObject menu = Obj("ChooseMenu");
        menu.AddComponent<WorldToogle>();
        // Numbers start at 1, the same range as GlobalObserver's worldNumber and cabinenumber;
        // worlds 4 to 6 and trains 2 and 3 start locked.
        for (int i = 1; i <= 6; i++) Choice("world" + i, menu, SelectType.world, i, i >= 4);
        for (int i = 1; i <= 3; i++) Choice("train" + i, menu, SelectType.cabine, i, i >= 2);

        popup ask = Obj("popup").AddComponent<popup>();
        // The panel starts inactive while the popup object stays active, so popup's Awake sets
        // inst and a later Init shows the panel.
        ask.panel = Obj("popup_panel", ask.gameObject, false);
        Label("popup_text", ask.panel, key: "ShowAdDesc");
        ask.yes = Tap("yes", ask.panel);
        Label("yes_label", ask.yes.gameObject, key: "do");
        ask.close = Tap("close", ask.panel);
    }

    static void Choice(string name, GameObject parent, SelectType type, int number, bool locked)
    {
        Image image = Picture(name, parent);
        Selector selector = image.gameObject.AddComponent<Selector>();
        selector.Type = type;
        selector.numberBag = number;
        selector.isLock = locked;
        // notSelected is the image's own blank sprite; selected is a separate sprite named with
        // _selected.
        selector.notSelected = image.sprite;
        selector.selected = new Sprite(name + "_selected", 64, 64);
        selector.LockImage = Picture("LockImage", image.gameObject).gameObject;
    }

    static void Ride()
    {
        GameObject camera = Obj("camera");
        camera.AddComponent<Skybox>();
        // Both controllers share the camera object, so Game's screen summary reads the camera
        // position from MainController's transform.
        ScreenController screen = camera.AddComponent<ScreenController>();
        MainController main = camera.AddComponent<MainController>();

        GameObject canvas = Obj("Canvas");
        screen.gameScreen = Obj("gameScreen");
        screen.gameMenu = Obj("gameMenu", canvas);
        // All three cabins start inactive under gameMenu.
        for (int i = 1; i <= 3; i++) Cabin(i, screen.gameMenu, main);
        screen.tut1 = Tutorial("tut1", canvas);
        screen.tut2 = Tutorial("tut2", canvas);
        Tap("Back", canvas, screen.Back);
        Tap("Choose", canvas, screen.Choose);
        Tap("More", canvas, screen.More);

        main.SpaceGameObject = Obj("SpaceGameObject");
        main.plantObj = Obj("plantObj");
        main.startList = new List<GameObject> { Obj("railStart"), Obj("grassStart") };
        // Only the grass start is moved, to z -500; the rail start stays at the origin.
        main.startList[1].transform.position = new Vector3(0, 0, -500);
        main.sbList = Enumerable.Range(1, 6).Select(i => new Material("sky" + i)).ToList();
        // There is one engine, one stop and one brake profile, so each of these lists holds only
        // index 0.
        main.allEngine = new List<Train.Engine> { new Train.Engine { slowSpeedLimit = 30, middleSpeedLimit = 60, highSpeedLimit = 100, slowSpeed = 1f, middleSpeed = 0.6f, highSpeed = 0.4f } };
        main.allStop = new List<Train.Stop> { new Train.Stop { slowStop = 0.5f, middleStop = 0.8f, highStop = 1f } };
        main.allBrake = new List<Train.Brake> { new Train.Brake { emergencyStop = 3f } };
        main.currentPrefs = new Train.Prefs();

        GameObject ground = new GameObject("ground");
        // Six splat layers let SFun.LoadTerrain take layer 0 to 5; a higher index falls outside
        // its array.
        ground.AddComponent<Terrain>().terrainData = new TerrainData { size = new Vector3(500, 50, 500), alphamapLayers = 6 };
        // roadList ends up as ground, rail, station1, station2, sign1 to sign4, traffic_light and
        // lamp, at indices 0 to 9.
        main.roadList = new List<GameObject> { EngineHost.MakePrefab(ground), Prefab("rail", 8, 1, 20) };
        for (int i = 1; i <= 2; i++)
        {
            GameObject station = Prefab("station" + i, 60, 20);
            StationChoose choose = station.AddComponent<StationChoose>();
            choose.NotSpace = new Sprite("station", 60, 20);
            choose.Space = new Sprite("station_space", 60, 20);
            choose.ocean = new Sprite("station_ocean", 60, 20);
            main.roadList.Add(station);
        }
        for (int i = 1; i <= 4; i++) main.roadList.Add(Prefab("sign" + i, 4, 6));
        GameObject light = new GameObject("traffic_light");
        Obj("light_sprite", light).AddComponent<SpriteRenderer>().bounds = new Bounds(new Vector3(), new Vector3(2, 12, 0));
        Obj("red_light", light);
        // Red starts on and green off; Game's screen summary reads the green_light child to name
        // the colour.
        Obj("green_light", light, false);
        // MakePrefab also marks the light's three children as prefabs.
        main.roadList.Add(EngineHost.MakePrefab(light));
        main.roadList.Add(Prefab("lamp", 2, 16));

        List<GameObject>[] lists = { main.objectsList1, main.objectsList2, main.objectsList3, main.objectsList4, main.objectsList5, main.objectsList6 };
        // World 0 here fills objectsList1, and sceneryCounts gives each list's size: 17, then 14,
        // 41, 9, 21 and 31.
        for (int world = 0; world < 6; world++)
            for (int i = 0; i < sceneryCounts[world]; i++)
            {
                // Heights cycle from 10 to 14 with i; thing3, thing7 and every fourth one after
                // that get a Randomize with two sprites, so world 3's 41 things include 10 of
                // them.
                GameObject thing = Prefab("w" + (world + 1) + "_thing" + i, 10, 10 + i % 5);
                if (i % 4 == 3)
                    thing.AddComponent<Randomize>().spList = new List<Sprite> { new Sprite("wolf", 10, 10), new Sprite("tree", 10, 14) };
                lists[world].Add(thing);
            }
    }

    static void Cabin(int number, GameObject menu, MainController main)
    {
        GameObject cabin = Obj("cabin" + number, menu, false);
        // Both passenger counters carry a SmoothCounter, which writes its counted value into the
        // Text every frame.
        foreach (string name in new[] { "countpasstrain", "countpasstravel" }) Label(name, cabin).gameObject.AddComponent<SmoothCounter>();
        Label("countkm", cabin);
        // Only cabin 2 has the mphwriter label.
        if (number == 2) Label("mphwriter", cabin);

        Slider lever = Obj("speed_slider", cabin).AddComponent<Slider>();
        // The listener drops the slider's value and calls moveSlider with no argument.
        lever.onValueChanged.AddListener(value => main.moveSlider());
        // Game's press and release commands on speed_slider reach touchSlider and detachSlider
        // through these handlers.
        Hold(lever.gameObject, main.touchSlider, main.detachSlider);
        // The stop button has no Button, so a tap calls emergencyStopDown and then emergencyStopUp
        // in one command.
        Hold(Picture("stop_button", cabin).gameObject, main.emergencyStopDown, main.emergencyStopUp);
        Picture("speed_arrow", cabin);
        Picture("taho_arrow", cabin);
        GameObject doors = Obj("doors", cabin);
        Tap("open_doors", doors, main.openDoors);
        Tap("close_doors", doors, main.closeDoors);
        Tap("beep", cabin, main.beepButton);
        // The lamps start inactive; Game's screen summary lists the ones later found active as
        // lit.
        foreach (string lamp in new[] { "lamp_door", "lamp_stop", "lamp_station" }) Picture(lamp, cabin, false);
    }

    static GameObject Tutorial(string name, GameObject canvas)
    {
        // The tutorial and every part of it start inactive.
        GameObject tutorial = Obj(name, canvas, false);
        Picture("tutor_img", tutorial, false);
        Label("tutor_text", tutorial).gameObject.SetActive(false);
        for (int i = 1; i <= 3; i++) Picture("tutor_arrow" + i, tutorial, false);
        return tutorial;
    }
}
