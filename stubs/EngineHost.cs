// Stand-in for the Unity engine's player loop: it calls the scripts as Unity does (Awake, Start, Update by
// name, coroutines, end-of-frame destruction and scene loads). Only the example and the tests call its
// public members, to register the scenes they build in code and to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator enumerator;
            public object wait;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int? pendingScene;
        internal static KeyCode releasedKey;
        internal static bool quitRequested;
        internal static float clock;
        static int frameCount;

        /// <summary>The build index of the scene loaded last.</summary>
        public static int scene { get; private set; } = -1;
        /// <summary>Set once the game calls Application.Quit.</summary>
        public static bool QuitRequested => quitRequested;
        /// <summary>The scene objects that are not destroyed, children included; prefabs are not among them.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        /// <summary>Drops every object, coroutine, pending load and timer, and keeps PlayerPrefs in dataPath.</summary>
        public static void Clear(string dataPath)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            nextFrame.Clear();
            builders.Clear();
            pendingScene = null;
            releasedKey = KeyCode.None;
            quitRequested = false;
            clock = 0;
            frameCount = 0;
            scene = -1;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Advertisements.Advertisement.Reset();
            Application.persistentDataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
        }

        public static void RegisterScene(int index, Action build) { builders[index] = build; }

        /// <summary>Loads a scene at once, as the player does with scene 0 when the game starts.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.Where(o => !Root(o).kept)) go.destroyed = true;
            objects.RemoveAll(o => o.destroyed);
            building = true;
            try { builders[index](); }
            finally { building = false; }
            scene = index;
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && go.activeInHierarchy) Wake(go);
        }

        /// <summary>Makes an object built in code an asset: no script of it runs, Find does not see it and no scene load destroys it.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        /// <summary>The key counts as released during the next frame only.</summary>
        public static void ReleaseKey(KeyCode key) { releasedKey = key; }

        internal static void Later(Action action) { nextFrame.Add(action); }

        public static void Frame(float delta)
        {
            frameCount++;
            clock += delta;
            Time.deltaTime = delta * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Action> due = nextFrame.ToList();
            nextFrame.Clear();
            due.ForEach(a => a());

            foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started))
                if (Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                if (Runs(b)) Send(b, "Update");

            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || r.wait is WaitForEndOfFrame) continue;
                if (r.wait is WaitForSeconds ? Time.time >= r.until : r.frame < frameCount) Resume(r);
            }
            foreach (Routine r in routines.Where(r => r.wait is WaitForEndOfFrame).ToList())
                if (routines.Contains(r)) Resume(r);
            releasedKey = KeyCode.None;

            foreach (GameObject go in destroyQueue.OfType<GameObject>().ToList()) DestroyNow(go);
            destroyQueue.Clear();
            routines.RemoveAll(r => r.owner == null);

            if (pendingScene is int next)
            {
                pendingScene = null;
                LoadScene(next);
                routines.RemoveAll(r => r.owner == null);
            }
        }

        static bool Runs(MonoBehaviour b) => b != null && b.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static GameObject Root(GameObject go)
        {
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            return go;
        }

        static void DestroyNow(GameObject go)
        {
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            objects.Remove(go);
        }

        /// <summary>Awake for each script of go and its children that is active and has not woken yet.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.prefab || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            // A Start or other message declared to return IEnumerator is invoked here and its
            // enumerator is dropped, so its body never runs; Unity instead runs such a Start as a
            // coroutine.
            method?.Invoke(b, null);
        }

        /// <summary>Copies go with its children and its components' fields; references inside the copied tree point into the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>().Where(c => c is not Transform))
                foreach (FieldInfo f in Fields(c.GetType()))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            if (copy.activeInHierarchy) Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasBuilding = building;
            building = true;
            GameObject copy = new GameObject(original.name) { active = original.active };
            if (original.transform is RectTransform) copy.AddComponent<RectTransform>();
            copy.transform.CopyValues(original.transform);
            copy.transform.SetParent(parent);
            building = wasBuilding;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                Component clone = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                // Every instance field is copied, private and non-serialized ones included,
                // whereas Unity's Instantiate copies only serialized fields and leaves the others
                // as the new instance's constructor set them.
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(clone, f.GetValue(c));
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Runs the routine to its first yield.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            Routine r = new Routine { owner = owner, enumerator = enumerator };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }

        internal static void StopCoroutine(IEnumerator enumerator) { routines.RemoveAll(r => r.enumerator == enumerator); }

        static void Resume(Routine r)
        {
            // Only a destroyed owner ends a routine in this stub. Unity also stops a behaviour's
            // coroutines when its object is deactivated, while these go on resuming.
            if (r.owner == null || !r.enumerator.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.enumerator.Current;
            r.frame = frameCount;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
        }
    }
}
