// Stand-in for the Unity engine, not Unity itself: the objects, components and frame loop that the
// scripts in src/ call, written so that they run on .NET as they would on the phone. Engine is the
// stand-in's own door for the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Takes the object and its components out of the scene at once.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Component c in obj.components) c.destroyed = true;
            Engine.Objects.Remove(obj);
        }

        /// <summary>
        /// Live components only: destroyed ones are out of the scene.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject obj in Engine.Objects)
                foreach (Component c in obj.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            return found.ToArray();
        }

        // There is one scene and it is never reloaded, so there is nothing to keep.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// A RectTransform replaces the Transform, keeping its values; a UI graphic brings one.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(T).IsSubclassOf(typeof(UI.Graphic)) && !(transform is RectTransform)) AddComponent<RectTransform>();
            T component = new T { gameObject = this };
            if (component is Transform t)
            {
                t.localPosition = transform.localPosition;
                t.localScale = transform.localScale;
                t.localEulerAngles = transform.localEulerAngles;
                t.SetParent(transform.parent);
                transform = t;
            }
            else components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            if (transform is T t) return t;
            foreach (Component c in components)
                if (c is T found) return found;
            return null;
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.Find(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position and angles are local values added to the parent's; scale and rotation don't carry
    /// to children. Angles read back within 0 to 360 degrees, as in Unity.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        private Vector3 angles;

        public Transform parent { get; private set; }

        public Vector3 localEulerAngles
        {
            get { return angles; }
            set { angles = Wrap(value); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parent == null ? angles : Wrap(parent.eulerAngles + angles); }
            set { angles = Wrap(parent == null ? value : value - parent.eulerAngles); }
        }

        static Vector3 Wrap(Vector3 a)
        {
            return new Vector3(Mathf.Repeat(a.x, 360f), Mathf.Repeat(a.y, 360f), Mathf.Repeat(a.z, 360f));
        }

        /// <summary>
        /// Keeps the local values.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Centred on the pivot, as sizeDelta gives it with no anchors stretched.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the frame loop resumes it after each later
        /// Update pass until it ends.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.Coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Not part of Unity: the engine's part, for the start and the tests. Frame runs one frame of the
    /// player loop; Reset empties the scene and the devices' state, as a new launch of the app.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> Coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

        /// <summary>
        /// Set by Application.Quit: the loop that calls Frame ends.
        /// </summary>
        public static bool Quit { get; internal set; }

        public static void Reset()
        {
            Objects.Clear();
            Coroutines.Clear();
            Quit = false;
            PlayerPrefs.DeleteAll();
            Screen.Reset();
            Time.Restart();
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
        }

        /// <summary>
        /// Lets the given seconds pass at once, as if the phone had waited that long.
        /// </summary>
        public static void Advance(float seconds)
        {
            Time.Skip(seconds);
        }

        /// <summary>
        /// Calls Awake on every live behaviour not yet awoken, as a scene load does once the fields are
        /// set. Frame does this first; a test may call it alone to reach the awoken objects.
        /// </summary>
        public static void Awaken()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken || b.destroyed) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        public static void Frame()
        {
            Time.NextFrame();
            Awaken();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started || b.destroyed || !b.enabled) continue;
                b.started = true;
                Call(b, "Start");
            }
            // Routines started during this Update pass resume from the next frame on.
            KeyValuePair<MonoBehaviour, IEnumerator>[] yielded = Coroutines.ToArray();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.destroyed && b.enabled) Call(b, "Update");
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in yielded)
                if (c.Key.destroyed || !c.Value.MoveNext()) Coroutines.Remove(c);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject obj in Objects.ToArray())
                foreach (Component c in obj.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static void Call(MonoBehaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null) method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
