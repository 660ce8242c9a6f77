// Stand-in for the Unity engine (not Unity's code): scene objects, components and a frame loop
// that calls the game's scripts as Unity would, written from what the scripts call. Engine is
// the part the start uses to register scenes, feed input and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>Copies a GameObject with its children, components and their field values;
        /// references inside the copied hierarchy point at the copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)original).Copy(null, copies);
            foreach (Component c in copies.Values.OfType<Component>())
                foreach (FieldInfo f in Engine.Fields(c.GetType()))
                    if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// The object and its children are removed at once here, without OnDestroy, and only
        /// GameObjects are taken. Unity destroys at the end of the frame, calls OnDestroy and also
        /// accepts components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject g = (GameObject)obj;
            g.transform.SetParent(null, false);
            Engine.Remove(g);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add((GameObject)target);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(type.IsInstanceOfType).ToArray();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a plain GameObject a
            // Transform.
            Attach(new RectTransform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Only the flag is set here; no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>Adds the component and calls its Awake at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            // Awake runs here even on an inactive object, whereas Unity waits until the object
            // first becomes active.
            Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            var g = new GameObject(name) { activeSelf = activeSelf };
            copies[this] = g;
            copies[transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.position = transform.position;
            foreach (Component c in components.Skip(1))
            {
                Component k = c.Clone();
                copies[c] = k;
                g.components.Add(k);
            }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(g.transform, copies);
            return g;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        internal Component Clone()
        {
            var c = (Component)MemberwiseClone();
            if (c is Behaviour b) b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Engine.routines.Add(c);
            c.Step();
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 eulerAngles;

        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored here, and position never changes with the parent, unlike
        /// Unity.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
        }

        public Transform FindChild(string childName)
        {
            // Only direct children are matched, by name; Unity's FindChild also takes a path such
            // as a/b.
            return children.FirstOrDefault(c => c.name == childName);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        double resumeAt;
        int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>null waits a frame, WaitForSeconds its simulated time (at least a frame), a
        /// Coroutine until it has finished. A routine stops with its object.</summary>
        internal bool Ready()
        {
            if (owner.gameObject.destroyed || !owner.gameObject.activeInHierarchy) done = true;
            if (done) return false;
            if (wait is Coroutine c) return c.done;
            return frame < Engine.frame && (!(wait is WaitForSeconds w) || Engine.time + 1e-4 >= resumeAt);
        }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Engine.Report(e);
                return;
            }
            wait = routine.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds w) resumeAt = Engine.time + w.seconds;
        }
    }

    /// <summary>Not part of Unity: what the start uses to drive this stand-in.</summary>
    public static class Engine
    {
        /// <summary>Scene builders in build order, registered by the start.</summary>
        public static readonly List<Action> scenes = new List<Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool pointerDown, pointerUp, quit;
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static double time;
        internal static int frame, levelToLoad = -1;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>A fresh launch: no objects, then scene n is built.</summary>
        public static void Start(int scene)
        {
            objects.Clear();
            kept.Clear();
            routines.Clear();
            keys.Clear();
            pointerDown = pointerUp = quit = false;
            levelToLoad = -1;
            time = 0;
            frame = 0;
            scenes[scene]();
        }

        /// <summary>One frame: Start once, Update, coroutines, then a pending LoadLevel.</summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            List<Behaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (Behaviour b in live.Where(b => !b.started))
                if (Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (Behaviour b in live)
                if (Running(b)) Call(b, "Update");
            foreach (Coroutine c in routines.ToList())
                if (c.Ready()) c.Step();
            routines.RemoveAll(c => c.done);
            keys.Clear();
            pointerDown = pointerUp = false;
            if (levelToLoad >= 0)
            {
                int n = levelToLoad;
                levelToLoad = -1;
                foreach (GameObject g in objects.Where(g => g.transform.parent == null && !kept.Contains(g)).ToList())
                    Object.Destroy(g);
                scenes[n]();
            }
        }

        static bool Running(Behaviour b)
        {
            return b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
        }

        internal static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            kept.Remove(g);
            foreach (Transform child in g.transform.children) Remove(child.gameObject);
        }

        /// <summary>Calls a message method (Awake, Start, Update...) by name, private ones too.</summary>
        internal static void Call(Component c, string method)
        {
            if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(c.GetType(), method)] = m;
            }
            try
            {
                m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }
}
