// Plays Unity's part for the game: starts it on scene 0 as the phone does, runs frames at a fixed step and
// turns typed commands into the taps, key presses and lever moves that a player makes.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game
{
    public const float FrameStep = 1f / 30;

    public Game(string dataPath, int? seed = null)
    {
        // Clear empties the scene builders along with every object, so Register has to come after
        // it; LoadScene(0) then runs the builders that Register has just added.
        EngineHost.Clear(dataPath);
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Scenes.Register();
        EngineHost.LoadScene(0);
        // LoadScene only wakes the scripts, so this first frame runs their Start and first Update
        // before any command is read.
        EngineHost.Frame(FrameStep);
    }

    /// <summary>One frame; a scene loaded at its end gets one more, so its scripts have started before the next input.</summary>
    static void Step()
    {
        int scene = EngineHost.scene;
        EngineHost.Frame(FrameStep);
        if (EngineHost.scene != scene) EngineHost.Frame(FrameStep);
    }

    public bool Over => EngineHost.QuitRequested;

    /// <summary>Runs one command line; false once the game should end.</summary>
    public bool Run(string line)
    {
        // The line splits into at most three parts, so the last part keeps its inner spaces: "send
        // popup Init world4" gives command send, name popup and rest "Init world4".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0], name = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : null;
        switch (command)
        {
            case "tap": Pointer(name, true, true, "tapped"); break;
            case "press": Pointer(name, true, false, "pressed"); break;
            case "release": Pointer(name, false, true, "released"); break;
            case "slide": Slide(name, rest); break;
            case "key": Key(name); break;
            case "wait": Wait(float.Parse(name, CultureInfo.InvariantCulture)); break;
            case "send": Send(name, rest); break;
            case "ad": Ad(name); break;
            case "show": Console.WriteLine(name == null ? Screen() : Describe(Named(name))); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + command); break;
        }
        // A command that made the game call Application.Quit also ends the run here.
        return !Over;
    }

    public void Wait(float seconds)
    {
        // Seconds become whole frames at 30 a second, rounded: 1 gives 30 frames and 0.5 gives 15.
        int frames = (int)Math.Round(seconds / FrameStep);
        for (int i = 0; i < frames && !Over; i++) Step();
        Console.WriteLine("waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s");
    }

    /// <summary>
    /// Find sees only active objects; the fallback also finds inactive scene objects but never
    /// prefabs, since Objects leaves those out.
    /// </summary>
    static GameObject Named(string name) =>
        GameObject.Find(name) ?? EngineHost.Objects.FirstOrDefault(o => o.name == name);

    void Pointer(string name, bool down, bool up, string did)
    {
        // Unlike show and send, a pointer command needs an active object.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        // Down handlers run first, then up handlers, then onClick only for a full tap: press
        // stop_button and a later release stop_button call emergencyStopDown and emergencyStopUp,
        // but never a Button's onClick.
        if (down) foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
        if (up) foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
        if (down && up) go.GetComponent<Button>()?.onClick.Invoke();
        Console.WriteLine(did + " " + name);
        Step();
    }

    void Slide(string name, string value)
    {
        Slider slider = GameObject.Find(name)?.GetComponent<Slider>();
        if (slider == null)
        {
            Console.WriteLine("no active slider " + name);
            return;
        }
        // Setting value fires onValueChanged, which in the ride calls MainController.moveSlider;
        // the printed value is read back from the slider.
        slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        Console.WriteLine("slid " + name + " to " + slider.value.ToString(CultureInfo.InvariantCulture));
        Step();
    }

    void Key(string name)
    {
        // Enum.Parse<KeyCode> is case-sensitive here, and the key counts as released only in the
        // frame that Step runs next.
        EngineHost.ReleaseKey(Enum.Parse<KeyCode>(name));
        Console.WriteLine("released key " + name);
        Step();
    }

    void Ad(string outcome)
    {
        // No frame runs here: the outcome waits for the next Advertisement.Show, and its name is
        // matched ignoring case.
        Advertisement.nextResult = Enum.Parse<ShowResult>(outcome, true);
        Console.WriteLine("the next ad ends " + Advertisement.nextResult);
    }

    /// <summary>
    /// Calls a public method of a component on the object, as a scene's OnClick with an argument does.
    /// Several arguments are split on '|'; a Texture2D parameter gets a small blank texture.
    /// </summary>
    void Send(string name, string rest)
    {
        // The first word of rest names the method, and the remainder holds the arguments split on
        // '|': "Init world4" calls Init with the one argument world4.
        string[] words = (rest ?? "").Split(' ', 2);
        string[] args = words.Length > 1 ? words[1].Split('|') : new string[0];
        GameObject go = Named(name);
        // A method matches by its name and by how many of its parameters are not Texture2D;
        // components and their methods are searched in order, and the first match wins.
        var found = go?.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == words[0] && m.GetParameters().Count(p => p.ParameterType != typeof(Texture2D)) == args.Length)
            .Select(m => (c, m))).FirstOrDefault();
        if (found?.m == null)
        {
            Console.WriteLine("no method " + words[0] + " on " + name);
            return;
        }
        int next = 0;
        // next moves only past non-texture parameters, so M(Texture2D t, int n) with the argument
        // 5 gets a 16 by 16 texture and 5.
        object[] values = found.Value.m.GetParameters().Select(p => p.ParameterType == typeof(Texture2D) ? new Texture2D(16, 16)
            : Convert.ChangeType(args[next++], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        found.Value.m.Invoke(found.Value.c, values);
        Console.WriteLine("sent " + words[0] + " to " + name);
        Step();
    }

    static string Describe(GameObject go)
    {
        if (go == null) return "no such object";
        Transform t = go.transform;
        string text = go.GetComponent<Text>()?.text;
        Image image = go.GetComponent<Image>();
        Sprite sprite = image != null ? image.sprite : go.GetComponent<SpriteRenderer>()?.sprite;
        return go.name + ": active " + go.activeInHierarchy + ", position " + t.position + ", rotation " + t.rotation.eulerAngles
            + (text != null ? ", text \"" + text.Replace("\n", "\\n") + "\"" : "")
            + (sprite != null ? ", sprite " + sprite.name : "") + (image != null ? ", colour " + image.color : "");
    }

    /// <summary>What a player sees.</summary>
    static string Screen()
    {
        string seen = "scene " + EngineHost.scene;
        foreach (Text text in EngineHost.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null))
            seen += "\n  " + text.name + ": \"" + text.text.Replace("\n", "\\n") + "\"";
        // Only the ride scene has a MainController, so in other scenes the summary ends after the
        // labels.
        MainController main = EngineHost.Objects.Select(o => o.GetComponent<MainController>()).FirstOrDefault(m => m != null);
        if (main == null) return seen;

        Transform camera = main.transform;
        float z = camera.position.z;
        string[] lamps = { "lamp_door", "lamp_stop", "lamp_station" };
        // The lamps start inactive and Find skips inactive objects, so only the lit lamps are
        // listed, or none.
        seen += "\n  lamps lit: " + string.Join(" ", lamps.Where(l => GameObject.Find(l) != null).DefaultIfEmpty("none"));
        foreach (string needle in new[] { "speed_arrow", "taho_arrow" })
        {
            GameObject arrow = GameObject.Find(needle);
            if (arrow != null)
                seen += "\n  " + needle + ": " + arrow.transform.rotation.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture) + " deg";
        }
        // speedCamera is private and is read through reflection; renaming it makes GetField return
        // null and this line throw.
        float speed = (float)typeof(MainController).GetField("speedCamera", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
        seen += "\n  camera z " + z.ToString("F1", CultureInfo.InvariantCulture) + ", speed " + speed.ToString("F1", CultureInfo.InvariantCulture)
            + ", train " + MainController.trainState + ", doors " + MainController.doorState;
        // A station still counts when it is up to 15 units behind the camera: with the camera at z
        // 100, a station at z 90 passes because 105 >= 100; the nearest one by z wins.
        GameObject station = EngineHost.Objects.Where(o => o.GetComponent<StationChoose>() != null && o.transform.position.z + 15 >= z)
            .OrderBy(o => o.transform.position.z).FirstOrDefault();
        if (station != null) seen += "\n  next station at z " + station.transform.position.z.ToString("F0", CultureInfo.InvariantCulture);
        // Traffic lights in the world are clones of the traffic_light prefab, which
        // EngineHost.Clone names with (Clone).
        GameObject light = EngineHost.Objects.Where(o => o.name == "traffic_light(Clone)" && o.transform.position.z >= z)
            .OrderBy(o => o.transform.position.z).FirstOrDefault();
        if (light != null)
            seen += "\n  next traffic light at z " + light.transform.position.z.ToString("F0", CultureInfo.InvariantCulture)
                + ": " + (SFun.getChildGameObject(light, "green_light").activeSelf ? "green" : "red");
        return seen;
    }
}
