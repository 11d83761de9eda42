// Stand-in for Unity's cameras, renderers, animation and audio: state only, nothing is drawn or
// heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near and far, each facing inward.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.forward, u = t.up, r = t.right;
            float v = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), h = v * camera.aspect;
            return new Plane[]
            {
                new Plane(f * h + r, p),
                new Plane(f * h - r, p),
                new Plane(f * v + u, p),
                new Plane(f * v - u, p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane)
            };
        }

        // False once the box lies wholly behind one plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 e = bounds.extents, n = plane.normal;
                Vector3 corner = bounds.center + new Vector3(n.x < 0 ? -e.x : e.x, n.y < 0 ? -e.y : e.y, n.z < 0 ? -e.z : e.z);
                if (plane.GetDistanceToPoint(corner) < 0f)
                    return false;
            }
            return true;
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Vector2 mainTextureOffset;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();

        // A unit box around the object.
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public class Sprite : Object
    {
        public Vector2[] uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public class AnimationState
    {
        public float time;
        public float length = 1f;
        public bool enabled;
        public WrapMode wrapMode;

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }
    }

    // Every clip is a second long. Playing states advance with scaled time; a Once state stops and
    // rewinds at its end, a Loop state wraps.
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public WrapMode wrapMode;

        /// <summary>
        /// An unknown name gets a new one-second state here, where Unity's indexer returns null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState();
                return state;
            }
        }

        /// <summary>
        /// Always returns true, even for a name never used, and stops every other state; Unity
        /// returns false when no such animation exists.
        /// </summary>
        public bool Play(string animation)
        {
            foreach (KeyValuePair<string, AnimationState> s in states)
            {
                if (s.Key != animation)
                    StopState(s.Value);
            }
            AnimationState state = this[animation];
            if (!state.enabled)
            {
                state.time = 0f;
                state.wrapMode = wrapMode;
                state.enabled = true;
            }
            return true;
        }

        // Blending is not shown: the state plays at once.
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            // fadeLength and mode are ignored, so every other state stops as with
            // PlayMode.StopAll.
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values)
            {
                StopState(s);
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return states.TryGetValue(name, out state) && state.enabled;
        }

        static void StopState(AnimationState state)
        {
            state.enabled = false;
            state.time = 0f;
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState s in states.Values)
            {
                if (!s.enabled)
                    continue;
                s.time += deltaTime;
                if (s.time >= s.length)
                {
                    if (s.wrapMode == WrapMode.Once)
                        StopState(s);
                    else
                        s.time = Mathf.Repeat(s.time, s.length);
                }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    // Sound is the device's: a source keeps its volume and clip and plays nothing.
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped here, while Unity's attribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    // The device's Java side: calls are logged.
    public class AndroidJavaObject : IDisposable
    {
        protected string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Java " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            // Builds a T from its constructor that takes the string "class.field", rather than
            // reading a Java static field, so T needs such a constructor.
            return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
