// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): lifetime, lifecycle messages, Invoke, coroutines, Instantiate and the
// frame loop. Written from what the game's scripts call; the player drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type Type; public RequireComponent(Type t) { Type = t; } }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name = string.Empty;
        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { if (o) EngineLoop.destroyQueue.Add(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Unity applies DontDestroyOnLoad only to a root object and only logs a warning for a
            // child. This stub marks the child's root instead, so the whole tree survives scene
            // loads.
            if (go) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return EngineLoop.Clone(original, parent); }
        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type t)
        {
            return EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => t.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, prefab;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !prefab && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            EngineLoop.Activation(this, was);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineLoop.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            if (!inactive && !g.active) return;
            list.AddRange(g.components.OfType<T>());
            foreach (Transform c in g.transform.children.ToList()) Collect(c.gameObject, list, inactive);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.Type) == null) AddComponent(r.Type);
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            if (activeInHierarchy && !EngineLoop.loading) EngineLoop.Wake(c);
            return c;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go == null ? base.name : go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && go.activeInHierarchy) EngineLoop.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        public void Invoke(string method, float time) { InvokeRepeating(method, time, -1); }
        public void InvokeRepeating(string method, float time, float repeat)
        {
            EngineLoop.invokes.Add(new EngineLoop.Timed { owner = this, method = method, at = Time.time + time, repeat = repeat });
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.Start(this, routine, null); }
        public Coroutine StartCoroutine(string method, object value = null)
        {
            var m = EngineLoop.Message(GetType(), method);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineLoop.Start(this, routine, method);
        }
        public void StopCoroutine(string method) { EngineLoop.routines.RemoveAll(r => r.owner == (object)this && r.name == method); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.routines.RemoveAll(r => r.routine == routine); }
        public void StopCoroutine(Coroutine c) { EngineLoop.routines.Remove(c); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal float until;
        internal int frame;
    }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public Vector3 position
        {
            // World position here is just the sum of local positions up the chain. Unity also
            // applies each parent's scale and rotation.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        /// <summary>
        /// Unity's SetParent keeps the world position by default. This stub keeps localPosition and
        /// localScale instead, so the world position moves with the new parent. It also lacks
        /// Unity's check against parenting a transform under its own child.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
        }
    }

    public class ScriptableObject : Object { }

    /// <summary>The frame loop, scenes and scheduling: what the Unity player does.</summary>
    public static class EngineLoop
    {
        internal class Timed { public MonoBehaviour owner; public string method; public float at, repeat; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Timed> invokes = new List<Timed>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Action> later = new List<Action>();
        internal static bool loading;
        internal static string pendingScene;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string CurrentScene { get; private set; }
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }
        /// <summary>A prefab or template: it runs no scripts, its clones are live.</summary>
        public static T MakePrefab<T>(T c) where T : Component { c.gameObject.prefab = true; return c; }

        /// <summary>Runs an action at the start of the next frame (SDK callbacks).</summary>
        public static void Later(Action a) { later.Add(a); }

        /// <summary>Clears every object and the engine's state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).Reverse().ToList()) Kill(g);
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear(); later.Clear();
            pendingScene = CurrentScene = null; QuitRequested = false; loading = false; FrameCount = 0;
            Time.Reset(); Screen.Reset(); Input.Reset(); Application.Reset(); PlayerPrefs.Reset();
        }

        /// <summary>Builds objects as a scene file would: Awake runs after all fields are set.</summary>
        public static void Build(Action build)
        {
            int from = objects.Count;
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (var g in objects.Skip(from).ToList())
                if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Wake(c);
        }

        public static void LoadScene(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(g);
            CurrentScene = name;
            Build(Scenes[name]);
        }

        public static void Frame(float dt)
        {
            FrameCount++;
            Time.Advance(dt);
            foreach (var a in later.ToList()) { later.Remove(a); a(); }
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
            foreach (var b in live)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            foreach (var t in invokes.ToList())
            {
                if (t.at > Time.time || !invokes.Contains(t)) continue;
                if (t.repeat < 0) invokes.Remove(t); else t.at += t.repeat;
                if (t.owner) Send(t.owner, t.method);
            }
            foreach (var r in routines.ToList())
                if (!r.owner) routines.Remove(r);
                else if (routines.Contains(r) && r.frame < FrameCount && r.until <= Time.time) Step(r);
            EndFrame();
        }

        static void EndFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject g) Kill(g);
                else if (o is Component c && c) { Disable(c); c.destroyed = true; c.go.components.Remove(c); }
            }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        public static void Quit()
        {
            foreach (var b in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform t in g.transform.children.ToList()) Kill(t.gameObject);
            foreach (var c in g.components.ToList()) Disable(c);
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            g.transform.SetParent(null);
            objects.Remove(g);
            routines.RemoveAll(r => ReferenceEquals(r.owner.go, g));
        }

        static void Disable(Component c)
        {
            if (!c.awoken || c.destroyed) return;
            if (c is Behaviour b && b.enabled && c.go.activeInHierarchy) Send(c, "OnDisable");
            Send(c, "OnDestroy");
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void Activation(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was == now || loading) return;
            foreach (var sub in g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList())
            {
                if (!Chain(sub, g)) continue;
                foreach (var c in sub.components.ToList())
                {
                    if (now) Wake(c);
                    else if (c.awoken && c is Behaviour b && b.enabled) { Send(c, "OnDisable"); routines.RemoveAll(r => r.owner == (object)c); }
                }
            }
        }

        static bool Chain(GameObject s, GameObject top)
        {
            for (var t = s; t != top; t = t.transform.parent.gameObject) if (!t.active) return false;
            return true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>The most-derived declaration of a method by name, public or not.</summary>
        public static MethodInfo Message(Type t, string name)
        {
            if (messages.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return messages[(t, name)] = m;
        }

        internal static void Send(Component c, string name)
        {
            var m = Message(c.GetType(), name);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray()); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var r = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.frame = FrameCount;
            // Every yielded value other than WaitForSeconds, including WaitForFixedUpdate and a
            // nested Coroutine, resumes on the next frame. Unity waits for the next fixed step, or
            // for the nested coroutine to finish.
            r.until = r.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent);
            if (copy.activeInHierarchy && !loading)
                foreach (var t in copy.GetComponentsInChildren<Transform>()) foreach (var c in t.gameObject.components.ToList()) Wake(c);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = g; map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, map).transform.SetParent(g.transform);
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        internal static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic && !f.IsNotSerialized && !f.IsStatic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), true);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is List<EventDelegate> list) return list.Select(d => d.CopyFor(x => (MonoBehaviour)Remap(x, map))).ToList();
            // Other values, lists and arrays included, are assigned by reference, so a clone
            // shares them with its original. Unity's Instantiate gives each clone its own copy of
            // serialized collections.
            return v;
        }
    }
}
