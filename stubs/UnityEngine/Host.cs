// Stand-in for the Unity player: the frame loop the host drives, Time, Input, PlayerPrefs,
// Application, Debug and Resources.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The one surface that is not Unity's: the host runs frames, presses keys and resets the world.
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        internal static List<GameObject> world = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Coroutine> invokes = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        // Runs one frame: Start for new scripts, FixedUpdate, Update, coroutines, Invoke timers,
        // animation time and due destroys.
        public static void Frame()
        {
            keys = pressed;
            pressed = new HashSet<KeyCode>();
            // Each frame lasts exactly FrameTime times timeScale, whereas Unity's deltaTime is
            // measured and varies from frame to frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (MonoBehaviour mb in Scripts())
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, not on Unity's separate fixed
            // timestep, which can run it several times or not at all in a frame.
            if (Time.timeScale > 0f)
                CallAll("FixedUpdate");
            CallAll("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(co);
                else if (co.wakeAt <= Time.time)
                {
                    co.Step();
                    if (co.done)
                        coroutines.Remove(co);
                }
            }
            foreach (Coroutine inv in invokes.ToArray())
            {
                if (inv.wakeAt <= Time.time)
                {
                    invokes.Remove(inv);
                    if (!inv.owner.destroyed)
                        inv.owner.Call(inv.method);
                }
            }
            foreach (GameObject go in world.ToArray())
            {
                Animation anim = go.activeInHierarchy ? go.GetComponent<Animation>() : null;
                if (anim != null)
                    anim.Advance(Time.deltaTime);
            }
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        // Runs frames for that many seconds of unscaled frame time.
        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        // The key counts as pressed down during the next frame.
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        // Drops every object without callbacks and restarts time, stored prefs and placeholders.
        public static void Reset()
        {
            foreach (GameObject go in world)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            world.Clear();
            destroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            keys.Clear();
            pressed.Clear();
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.values.Clear();
            Resources.assets.Clear();
            Random.generator = new System.Random(0);
            Application.loadedLevelName = null;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in world.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour)
                            list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in Scripts())
            {
                if (mb.started && Live(mb))
                    mb.Call(method);
            }
        }

        static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (obj.destroyed)
                return;
            if (go == null)
            {
                Component c = (Component)obj;
                Ending(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                Ending(c, active);
            }
            go.transform.Detach();
            go.destroyed = true;
            world.Remove(go);
        }

        static void Ending(Component c, bool active)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                if (active && mb.enabled)
                    mb.Call("OnDisable");
                mb.Call("OnDestroy");
            }
            c.destroyed = true;
        }

        // Copies the hierarchy and the serialized (public) fields of every component, pointing
        // references inside the copy at the copy; the clone is active and its scripts wake.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // The clone always ends up active, whereas Unity's Instantiate keeps the original's
            // active state; since Resources.Load gives inactive placeholders, their clones are
            // active here and would stay inactive in Unity.
            if (clone.activeSelf)
                clone.Activate(true);
            else
                clone.SetActive(true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name + (parent == null ? "(Clone)" : string.Empty));
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.SetActive(parent == null || source.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Only public fields are copied, whereas Unity also copies private fields marked
            // SerializeField; each value is also copied as it is, so a public list or array is
            // shared by the original and the clone, where Unity gives the clone its own copy.
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false))
                    continue;
                object v = f.GetValue(from);
                object mapped;
                if (v != null && map.TryGetValue(v, out mapped))
                    v = mapped;
                f.SetValue(to, v);
            }
            if (from is Behaviour)
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float timeSinceLevelLoad;
    }

    public enum KeyCode
    {
        None,
        Escape,
        /// <summary>
        /// Only these keys exist, unlike Unity's full key list.
        /// </summary>
        Home
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keys.Contains(key);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        // Scenes are the host's: the name is recorded and logged.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("LoadLevel " + name);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // Art is not shipped: every path gives a blank placeholder of the asked type, named after the
    // path, the same one each time.
    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            // The untyped form always makes a GameObject placeholder, whereas Unity returns
            // whatever asset is at the path.
            return Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            string key = typeof(T).Name + ":" + path;
            if (!assets.TryGetValue(key, out asset))
            {
                asset = (T)Activator.CreateInstance(typeof(T), true);
                asset.name = path;
                GameObject go = asset as GameObject;
                if (go != null)
                    go.SetActive(false);
                assets[key] = asset;
            }
            return (T)asset;
        }
    }
}
