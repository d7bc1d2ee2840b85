// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and the runtime that drives their lifecycle, coroutines, invokes and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, dying;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Returns only the name, whereas Unity's Object.ToString also appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Clone(original); }
        public static Object Instantiate(Object original) { return Runtime.Clone(original); }
        public static void Destroy(Object obj) { if (obj) { Runtime.pendingDestroy.Add(obj); obj.dying = true; } }
        public static void DestroyImmediate(Object obj) { if (obj) Runtime.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = Runtime.TransformOf(obj);
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, isAsset;
        internal int order;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        GameObject(string name, bool rect)
        {
            this.name = name;
            order = Runtime.nextOrder++;
            isAsset = Runtime.buildingAsset;
            Runtime.objects.Add(this);
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
        }
        public static GameObject CreateUI(string name) { return new GameObject(name, true); }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) Runtime.Deactivate(this);
            else if (!was && activeInHierarchy) Runtime.Activate(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            foreach (GameObject g in transform.Walk())
                if (includeInactive || g.activeInHierarchy) found.AddRange(g.components.OfType<T>());
            return found.ToArray();
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !Runtime.building) Runtime.Enable(c);
            return c;
        }
        /// <summary>
        /// A component without a method of that name is skipped silently, whereas Unity's default
        /// SendMessage logs an error when no component on the object receives the message.
        /// </summary>
        public void SendMessage(string method, object arg = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) Runtime.Call(mb, method, arg == null ? null : new[] { arg });
        }
        public bool CompareTag(string t) { return tag == t; }
        public Component[] GetComponents() { return components.Where(c => !c.destroyed).ToArray(); }

        /// <summary>
        /// Matches the whole name only, whereas Unity's Find also takes a path with slashes to
        /// reach a child.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Runtime.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Runtime.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string method, object arg = null) { owner.SendMessage(method, arg); }
        public bool CompareTag(string t) { return owner.CompareTag(t); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && mb.awoken)
                    Runtime.Call(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
        internal void SetEnabledSilently(bool value) { isEnabled = value; }
        public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Runtime.Routine> routines = new List<Runtime.Routine>();

        /// <summary>
        /// The routine starts even when the object is inactive, whereas Unity refuses to start a
        /// coroutine on an inactive GameObject and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Runtime.Routine { owner = this };
            r.stack.Push(routine);
            routines.Add(r);
            Runtime.Advance(r);
            return new Coroutine { routine = r };
        }
        public void Invoke(string method, float delay) { Runtime.invokes.Add(new Runtime.Delayed { owner = this, method = method, at = Time.time + delay }); }
    }

    public sealed class Coroutine { internal Runtime.Routine routine; }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>The player's side of the engine: frame loop, scenes, lifecycle and cloning.</summary>
    public static class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Delayed> invokes = new List<Delayed>();
        internal static int nextOrder;
        internal static bool building, buildingAsset;
        internal static string pendingScene, activeScene = "";
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static bool QuitRequested;

        internal class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public bool done; }
        internal class Delayed { public MonoBehaviour owner; public string method; public float at; }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.isAsset).OrderBy(g => g.order).ToList(); }
        public static IEnumerable<GameObject> LiveObjects { get { return Live(); } }

        /// <summary>Builds objects without running their lifecycle until the build ends.</summary>
        public static void Build(Action build, bool asAsset = false)
        {
            bool was = building, wasAsset = buildingAsset;
            building = true; buildingAsset = asAsset;
            int first = nextOrder;
            try { build(); }
            finally { building = was; buildingAsset = wasAsset; }
            if (!was && !asAsset)
                foreach (GameObject g in objects.Where(o => o.order >= first && o.transform.parent == null && !o.isAsset).ToList())
                    if (g.activeInHierarchy) Activate(g);
        }

        internal static Transform TransformOf(Object o) { return o is GameObject g ? g.transform : ((Component)o).transform; }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }
        internal static object Call(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            object[] pass = m.GetParameters().Length == 0 ? null : (args ?? new object[m.GetParameters().Length]);
            try { return m.Invoke(mb, pass); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Enable(Component c)
        {
            if (c is AudioSource a && a.playOnAwake && a.clip != null && !Dying(a)) a.Play();
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && mb.owner.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable", null);
        }
        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                Enable(c);
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    foreach (var r in mb.routines) r.done = true;
                    if (mb.enabled) Call(mb, "OnDisable", null);
                }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                bool wasActive = g.activeInHierarchy;
                if (wasActive) Deactivate(g);
                foreach (GameObject sub in g.transform.Walk().Reverse())
                {
                    foreach (Component c in sub.components)
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
                        c.destroyed = true;
                    }
                    sub.destroyed = true;
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.owner.activeInHierarchy) Call(mb, "OnDisable", null);
                    Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void Advance(Routine r)
        {
            while (!r.done && r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); r.done = true; return; }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (y is Coroutine co) { r.wait = co; return; }
                // A yielded null or WaitForEndOfFrame is never held by Waiting, so the routine
                // resumes in the next Step's coroutine pass, whereas Unity resumes
                // WaitForEndOfFrame at the end of the same frame.
                r.wait = y;
                if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
            r.done = true;
        }
        static bool Waiting(Routine r)
        {
            if (r.wait is WaitForSeconds) return Time.time + 0.0001f < r.until;
            if (r.wait is AsyncOperation op) return !op.isDone;
            if (r.wait is Coroutine co) return !co.routine.done;
            return false;
        }

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Step()
        {
            if (pendingScene != null) SwitchScene();
            Time.Advance(0.02f);
            var behaviours = Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            behaviours.RemoveAll(Dying);
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy) { mb.started = true; Call(mb, "Start", null); }
            // Only Start and Update are sent each frame, whereas Unity also calls LateUpdate,
            // FixedUpdate and OnGUI, which this loop never does.
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy) Call(mb, "Update", null);
            foreach (MonoBehaviour mb in Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                mb.routines.RemoveAll(r => r.done);
                foreach (var r in mb.routines.ToList())
                    if (!r.done && !Waiting(r)) Advance(r);
            }
            foreach (Delayed d in invokes.Where(d => d.at <= Time.time + 0.0001f).ToList())
            {
                invokes.Remove(d);
                if (d.owner && d.owner.owner.activeInHierarchy) Call(d.owner, d.method, null);
            }
            AsyncOperation.StepAll();
            Animation.StepAll();
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
        }

        static bool Dying(Component c)
        {
            if (c.dying) return true;
            for (Transform t = c.transform; t != null; t = t.parent) if (t.gameObject.dying) return true;
            return false;
        }

        internal static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
            invokes.RemoveAll(d => !d.owner);
            activeScene = name;
            Console.WriteLine("scene: " + name);
            if (SceneBuilders.TryGetValue(name, out Action build)) Build(build);
            else Debug.LogWarning("Scene '" + name + "' couldn't be loaded");
        }
        /// <summary>Loads a scene at once (the player's first scene).</summary>
        public static void LoadFirst(string name) { pendingScene = name; SwitchScene(); }

        // ---- cloning ----
        internal static Object Clone(Object original)
        {
            Transform root = TransformOf(original);
            var map = new Dictionary<Object, Object>();
            Transform copy = null;
            Build(() =>
            {
                copy = CopyHierarchy(root, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            }, root.gameObject.isAsset && buildingAsset);
            return map[original];
        }
        static Transform CopyHierarchy(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            string name = src.gameObject.name + (parent == null ? "(Clone)" : "");
            var g = src is RectTransform ? GameObject.CreateUI(name) : new GameObject(name);
            g.tag = src.gameObject.tag;
            g.active = src.gameObject.active;
            map[src.gameObject] = g;
            map[src] = g.transform;
            foreach (Component c in src.gameObject.components.Skip(1))
            {
                if (c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            if (parent != null) { g.transform.parent_ = parent; parent.children.Add(g.transform); }
            foreach (Transform child in src.children) CopyHierarchy(child, g.transform, map);
            return g.transform;
        }
        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // Only local position, local scale and, for a RectTransform, sizeDelta are copied,
            // whereas Unity's Instantiate copies the whole transform state of every object in the
            // clone.
            if (src is Transform ts) { var td = (Transform)dst; td.localPosition = ts.localPosition; td.localScale = ts.localScale; if (ts is RectTransform rs) ((RectTransform)td).sizeDelta = rs.sizeDelta; return; }
            bool builtIn = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !builtIn) continue;
                    if (!builtIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            if (src is Behaviour b) ((Behaviour)dst).SetEnabledSilently(b.enabled);
        }
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map));
                return n;
            }
            if (v is Events.UnityEventBase ev) return ev.Copy(map);
            // Any other reference value, such as an instance of a serializable class, is shared
            // between original and clone, whereas Unity's Instantiate gives the clone its own deep
            // copy of serialized class fields.
            return v;
        }
    }
}
