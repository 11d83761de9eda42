// Stand-in for Unity's object model: objects, game objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component).gameObject;
            return Host.Clone(original, go.transform.position, go.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Clone(original, position, rotation);
        }

        // Destroys at the end of the frame, or t seconds later.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
                Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.world.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c))
                            return c;
                    }
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        // Scenes are not loaded here, so every object already outlives a load.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool _activeSelf = true;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Host.world.Add(this);
            AddComponent<Transform>();
        }

        public GameObject() : this("New Game Object")
        {
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
                return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
                Activate(value);
        }

        // Runs the first Awake and OnEnable, or OnDisable, down the hierarchy.
        internal void Activate(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                // An Awake may switch the object again; the rest then waits for that.
                if (mb == null || activeInHierarchy != on)
                    continue;
                if (on && !mb.awoken)
                {
                    mb.awoken = true;
                    mb.Call("Awake");
                }
                if (mb.enabled && !mb.destroyed && activeInHierarchy == on)
                    mb.Call(on ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject._activeSelf && activeInHierarchy == on)
                    child.gameObject.Activate(on);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && activeInHierarchy)
            {
                MonoBehaviour mb = (MonoBehaviour)c;
                mb.awoken = true;
                mb.Call("Awake");
                if (mb.enabled && activeInHierarchy)
                    mb.Call("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                    return c as T;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy)
                return null;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        // Calls the named method, private ones too, on every script of an active object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            // A script without the method is passed over silently; Unity, with its default
            // SendMessageOptions.RequireReceiver, logs an error when no script receives the
            // message.
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    mb.Call(methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // Only a whole name matches here, while Unity's GameObject.Find also accepts a path
            // with slashes.
            return Host.world.Find(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // With no tag list here, an unknown tag just gives null; Unity throws for a tag not
            // defined in its tag manager.
            return Host.world.Find(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                MonoBehaviour mb = this as MonoBehaviour;
                bool call = value != _enabled && mb != null && mb.awoken && gameObject.activeInHierarchy;
                _enabled = value;
                if (call)
                    mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool awoken, started;

        static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        // Finds the most derived method of that name, private ones of base classes too, that
        // takes the value (or nothing), and calls it.
        internal void Call(string methodName, object value = null)
        {
            MethodInfo[] found;
            string key = GetType().FullName + "." + methodName;
            if (!methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                            list.Add(m);
                    }
                }
                methods[key] = found = list.ToArray();
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(value)))
                    continue;
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, ps.Length == 1 ? new object[] { value } : null, null);
                return;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            co.Step();
            if (!co.done)
                Host.coroutines.Add(co);
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Coroutine(this, null) { method = methodName, wakeAt = Time.time + time });
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // Transforms here have no scale, so a child's world position is the parent's position
            // plus the rotated local position; Unity also applies the parents' localScale.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 p = position;
                Quaternion r = rotation;
                if (_parent != null)
                    _parent.children.Remove(this);
                _parent = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
                if (was != gameObject.activeInHierarchy)
                    gameObject.Activate(!was);
            }
        }

        internal void Detach()
        {
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = null;
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Finds a child by name, or a descendant by a path such as "Main/Root_M".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            rotation = relativeTo == Space.World ? q * rotation : rotation * q;
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal float wakeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs to the next yield; a WaitForSeconds sleeps in scaled time.
        internal void Step()
        {
            // Only a WaitForSeconds delays the next step; a yielded Coroutine or IEnumerator is
            // not waited on, whereas Unity resumes only after that nested routine ends.
            done = !routine.MoveNext();
            WaitForSeconds wait = done ? null : routine.Current as WaitForSeconds;
            wakeAt = wait == null ? Time.time : Time.time + wait.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
