// Stand-in for the Unity engine (namespace UnityEngine): plain game objects, components and data types
// with no rendering and no sound, holding only the members that the game's scripts, the example and the
// tests call. EngineHost.cs runs the scripts' lifecycle, coroutines and scene loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        internal virtual bool IsGone => destroyed;

        // As in Unity, an object that has been destroyed compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsGone, bNull = b is null || b.IsGone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned in this stub, because passing a component makes the cast
        /// throw InvalidCastException. Unity's Instantiate accepts a component, copies that
        /// component's whole GameObject and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)EngineHost.Clone((GameObject)(Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = EngineHost.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj) => EngineHost.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, kept;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            EngineHost.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) EngineHost.Wake(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            if (component is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, as on a UI object.
                t.CopyValues(transform);
                t.gameObject = this;
                components[components.IndexOf(transform)] = t;
                Transform old = transform;
                transform = t;
                foreach (Transform child in old.children.ToList()) child.SetParent(t);
                t.SetParent(old.parent);
                old.SetParent(null);
                return component;
            }
            Attach(component);
            if (!EngineHost.building && !prefab && activeInHierarchy) EngineHost.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !active) return;
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>Active scene objects only, as in Unity.</summary>
        public static GameObject Find(string name) =>
            EngineHost.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsGone => destroyed || gameObject is not null && gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public void StopCoroutine(System.Collections.IEnumerator routine) => EngineHost.StopCoroutine(routine);
    }

    /// <summary>Positions are world values; moving a parent does not carry its children.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (!EngineHost.building && gameObject.activeInHierarchy) EngineHost.Wake(gameObject);
        }

        internal virtual void CopyValues(Transform other)
        {
            position = other.position;
            rotation = other.rotation;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;

        internal override void CopyValues(Transform other)
        {
            base.CopyValues(other);
            if (other is RectTransform r) rect = r.rect;
        }
    }

    public class HideInInspector : Attribute { }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>Both bounds are in.</summary>
        public static float Range(float min, float max) => min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => EngineHost.releasedKey == key;
    }

    /// <summary>
    /// Unity's SystemLanguage has many more members, starting with Afrikaans, so the numeric values
    /// of these names differ from Unity's own.
    /// </summary>
    public enum SystemLanguage
    {
        Chinese, English, French, German, Italian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Turkish, Ukrainian, Unknown
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "train-driver");
        /// <summary>
        /// This is always false here, as in a player build, whereas Unity returns true while the
        /// game runs inside the Editor.
        /// </summary>
        public static bool isEditor => false;

        /// <summary>Read from the process's culture, as the phone's language setting.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !Equals(culture.Parent, CultureInfo.InvariantCulture) && !Equals(culture, CultureInfo.InvariantCulture))
                    culture = culture.Parent;
                if (Equals(culture, CultureInfo.InvariantCulture)) return SystemLanguage.English;
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// This only prints the address, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);

        /// <summary>
        /// This only prints and sets a flag in EngineHost, whereas Unity closes the running player
        /// and ignores the call in the Editor.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            EngineHost.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// This is a plain field, so setting it has no effect, whereas Unity's Screen.sleepTimeout
        /// tells the device whether it may dim and lock the screen.
        /// </summary>
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so values survive a restart.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int values are kept in this stub; Unity's PlayerPrefs also stores floats and
        /// strings.
        /// </summary>
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, int>();
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int tab = line.LastIndexOf('\t');
                            values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
                        }
                }
                return values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        /// <summary>
        /// The whole file is rewritten on every call, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit writes them.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees; as in Unity, z is applied first, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public Vector3 eulerAngles
        {
            get
            {
                double m02 = 2 * (x * z + w * y), m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                return new Vector3(Degrees(Math.Asin(Math.Clamp(-m12, -1, 1))), Degrees(Math.Atan2(m02, m22)), Degrees(Math.Atan2(m10, m11)));
            }
        }

        static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    /// <summary>Art is a blank placeholder: a named sprite with a size.</summary>
    public class Sprite : Object
    {
        public Rect rect;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0, 0, width, height);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Bounds bounds;
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Skybox : Component
    {
        public Material material;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        public byte[] EncodeToPNG()
        {
            BigGustave.PngBuilder png = BigGustave.PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    png.SetPixel(new BigGustave.Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, height - 1 - y);
                }
            using MemoryStream stream = new MemoryStream();
            png.Save(stream);
            return stream.ToArray();
        }

        static byte Byte(float channel) => (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255);
    }

    public class Terrain : Component
    {
        public TerrainData terrainData;
    }

    /// <summary>One splat layer per ground texture; the alphamaps hold each layer's weight per point.</summary>
    public class TerrainData : Object
    {
        public Vector3 size;
        public int alphamapResolution = 16;
        public int alphamapLayers = 1;
        float[,,] alphamaps;

        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            float[,,] maps = new float[height, width, alphamapLayers];
            if (alphamaps != null)
                for (int i = 0; i < height; i++)
                    for (int j = 0; j < width; j++)
                        for (int l = 0; l < alphamapLayers; l++)
                            maps[i, j, l] = alphamaps[y + i, x + j, l];
            return maps;
        }

        public void SetAlphamaps(int x, int y, float[,,] maps)
        {
            alphamaps ??= new float[alphamapHeight, alphamapWidth, alphamapLayers];
            for (int i = 0; i < maps.GetLength(0); i++)
                for (int j = 0; j < maps.GetLength(1); j++)
                    for (int l = 0; l < alphamapLayers; l++)
                        alphamaps[y + i, x + j, l] = maps[i, j, l];
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays nothing: it is playing from Play until Stop, or until its clip's length has passed unless it loops.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && (loop || EngineHost.clock - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = EngineHost.clock;
        }

        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { EngineHost.pendingScene = sceneBuildIndex; }
    }
}
