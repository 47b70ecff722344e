// Stand-in for the Unity engine (not Unity): objects, components and the player loop, with only the
// members the game's scripts call. The host (host/) registers the scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        /// <summary>
        /// Only GameObjects can be copied here, and any other original fails the cast. Unity also
        /// instantiates components.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = Clone((GameObject)(Object)original, null);
            copy.name = original.name + "(Clone)";
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return (T)(Object)copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            ((GameObject)(Object)copy).transform.position = position;
            ((GameObject)(Object)copy).transform.rotation = rotation;
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (parent != null) to.SetParent(parent, false);
            foreach (Component c in original.components)
            {
                // Components are copied field by field, so references to objects inside the
                // original hierarchy still point at the original. Unity instead redirects such
                // references to the copy's own objects.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.awake = false;
                if (k is Behaviour b) b.started = false;
                copy.components.Add(k);
            }
            foreach (Transform child in from.children) Clone(child.gameObject, to);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) { Engine.doomed.Add(obj); }
        public static void Destroy(Object obj, float t) { Engine.timed.Add((obj, Time.time + t)); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Deactivating sends no OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && !Engine.building) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.building && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>This object first, then its children depth first; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// A name that no script has is silently ignored here. Unity's default instead logs an
        /// error for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>()) Engine.Send(m, methodName);
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awake;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        /// <summary>Runs to the first yield now, then from the loop: null waits a frame, WaitForSeconds scaled time.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (c.Step()) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where the parent's scale also stretches
            // the child's offset.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
        }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float due;

        internal bool Step()
        {
            try
            {
                if (!routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            frame = Engine.frame + 1;
            // Any yield other than WaitForSeconds waits just one frame, even one that yields
            // another coroutine. Unity waits for a nested coroutine to finish.
            due = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Not Unity's: the player loop that the host drives. Scenes are built by the host's builders,
    /// their objects awakened once the whole scene exists, in the order they were created.
    /// </summary>
    public static class Engine
    {
        internal class Call { public MonoBehaviour owner; public string method; public float due, rate; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;
        internal static int frame;
        internal static bool building;
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<(Object obj, float due)> timed = new List<(Object, float)>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static string nextScene;
        internal static AsyncOperation loading;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Press(string button) { pressed.Add(button); }

        public static void Load(string scene)
        {
            // The old scene's objects are dropped without OnDisable or OnDestroy, unlike a Unity
            // scene change.
            foreach (GameObject g in objects.ToList()) Doom(g);
            nextScene = null;
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            timed.Clear();
            building = true;
            scenes[scene]();
            building = false;
            foreach (GameObject g in objects.ToList())
                if (g.activeInHierarchy && g.components.Any(c => !c.awake)) Activate(g, false);
        }

        /// <summary>One frame of the given length; true when a scene was loaded at its end.</summary>
        public static bool Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Behaviour> live = Live();
            foreach (Behaviour b in live)
                if (!b.started && Alive(b)) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in live) if (b.started && Alive(b)) Send(b, "Update");
            foreach (Call c in invokes.ToList())
            {
                if (c.owner.destroyed) invokes.Remove(c);
                else if (Time.time >= c.due)
                {
                    if (c.rate > 0) c.due += c.rate; else invokes.Remove(c);
                    Send(c.owner, c.method);
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (frame >= c.frame && Time.time >= c.due && !c.Step()) coroutines.Remove(c);
            }
            foreach (Behaviour b in live) if (b.started && Alive(b)) Send(b, "LateUpdate");
            pressed.Clear();
            foreach (var t in timed.ToList())
                if (Time.time >= t.due) { timed.Remove(t); doomed.Add(t.obj); }
            // Destroying an object or component sends no OnDisable or OnDestroy, unlike Unity.
            foreach (Object o in doomed.ToList())
            {
                if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); continue; }
                ((GameObject)o).transform.parent = null;
                Doom((GameObject)o);
            }
            doomed.Clear();
            if (nextScene == null) return false;
            if (!loading.allowSceneActivation) { loading.progress = 0.9f; return false; }
            string scene = nextScene;
            nextScene = null;
            Load(scene);
            loading.progress = 1;
            loading.isDone = true;
            return true;
        }

        static List<Behaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.awake).ToList();
        }

        static bool Alive(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

        static void Doom(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) Doom(child.gameObject);
        }

        internal static void Activate(GameObject g, bool children = true)
        {
            foreach (Component c in g.components.ToList()) Wake(c);
            if (children)
                foreach (Transform child in g.transform.children.ToList())
                    if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!c.awake) { c.awake = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
        }

        /// <summary>Calls a message by name, private ones and those of base classes too; an exception is logged.</summary>
        public static void Send(Component target, string message, params object[] args)
        {
            (Type, string, int) key = (target.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
