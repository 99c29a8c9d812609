// Stand-in for UnityEngine's object model (GameObject, Component, MonoBehaviour, messages, Instantiate, Destroy, attributes): no engine, just what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        internal virtual bool Alive => !destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;

        // Unity's fake null: a destroyed object, or a component on no GameObject, equals null.
        public override bool Equals(object other) => other is null ? !Alive : other is Object o && this == o;
        public static bool operator ==(Object a, Object b) =>
            a is null ? b is null || !b.Alive : b is null ? !a.Alive : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && o.Alive;

        // Done at the end of the frame (or t seconds later).
        public static void Destroy(Object obj, float t = 0f) { if (obj is not null) Engine.doomed.Add((obj, Time.time + t)); }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Only components are searched here, so asking for GameObject or another type that is not
        /// a component gives an empty array, while Unity returns the matching loaded objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.comps.OfType<T>().Where(c => c.Alive && ((Component)(object)c).gameObject.activeInHierarchy).ToArray();

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null) => Cloner.Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++lastId; o.destroyed = false; return o; }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool active = true;
        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not one defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool active)
        {
            this.name = name;
            this.active = active;
            Engine.objects.Add(this);
            Attach(transform = rect ? new RectTransform() : new Transform());
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); Engine.comps.Add(c); }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == typeof(RectTransform) && !(transform is RectTransform))
            {
                var r = new RectTransform { go = this };
                r.Take(transform);
                comps[comps.IndexOf(transform)] = r;
                Engine.comps[Engine.comps.IndexOf(transform)] = r;
                transform.destroyed = true;
                return transform = r;
            }
            if (typeof(Transform).IsAssignableFrom(t)) return transform;
            // [RequireComponent] adds what is missing first; abstract types (Collider) are skipped.
            foreach (RequireComponent req in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in req.types)
                    if (need != null && !need.IsAbstract && GetComponent(need) is null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(t);
            Cloner.Fill(c);
            Attach(c);
            if (c is MonoBehaviour b) Engine.Sync(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => comps.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        // The object itself is always searched; children only when active (or includeInactive).
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Walk(this, g => { if (g == this || includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>()); });
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parentT)
                if (t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        internal static void Walk(GameObject g, Action<GameObject> f)
        {
            f(g);
            foreach (var k in g.transform.kids.ToArray()) Walk(k.gameObject, f);
        }

        /// <summary>
        /// An undefined tag just gives null in this stub, unlike Unity, which throws for a tag
        /// missing from the project's tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.Alive && g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        internal override bool Alive => !destroyed && go is not null && !go.destroyed;
        public override string name { get => go?.name; set { if (go is not null) go.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour b) Engine.Sync(b); }
        }
        public bool isActiveAndEnabled => Alive && m_Enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, on;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
    }

    // The registry of live objects and the messages sent to behaviours by name.
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var s = t; m is null && s != typeof(MonoBehaviour); s = s.BaseType)
                m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
            return methods[(t, name)] = m;
        }

        // Exceptions from game code are rethrown as they are; an IEnumerator result runs as a coroutine.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = Find(b.GetType(), name);
            if (m is null) return;
            object r;
            try { r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); throw; }
            if (r is IEnumerator routine) b.StartCoroutine(routine);
        }

        // Brings Awake/OnEnable/OnDisable in line with the object's activity and the enabled flag.
        internal static void Sync(MonoBehaviour b)
        {
            if (!b.Alive) return;
            if (!b.awoken && b.go.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
            if (!b.Alive) return;
            bool act = b.go.activeInHierarchy, want = act && b.enabled && b.awoken;
            if (want && !b.on) { b.on = true; Send(b, "OnEnable"); }
            else if (!want && b.on)
            {
                b.on = false;
                Send(b, "OnDisable");
                if (!act) Coroutines.StopAll(b);
            }
        }

        internal static void Refresh(GameObject root) =>
            GameObject.Walk(root, g => { foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) Sync(b); });

        internal static MonoBehaviour[] Behaviours() => comps.OfType<MonoBehaviour>().ToArray();

        internal static void RunStarts()
        {
            foreach (var b in Behaviours()) if (b.on && !b.started && b.Alive) { b.started = true; Send(b, "Start"); }
        }

        internal static void Broadcast(string msg)
        {
            foreach (var b in Behaviours()) if (b.on && b.started && b.Alive) Send(b, msg);
        }

        // Destroys what is due; loops because OnDestroy may destroy more.
        internal static void Flush()
        {
            for (int i; (i = doomed.FindIndex(d => d.time <= Time.time)) >= 0;)
            {
                var o = doomed[i].obj;
                doomed.RemoveAt(i);
                Kill(o);
            }
            Compact();
        }

        internal static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => !c.Alive);
        }

        // OnDisable then OnDestroy (for behaviours that had Awake), children included.
        internal static void Kill(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
            var all = new List<GameObject>();
            if (o is GameObject g) GameObject.Walk(g, all.Add);
            var bs = o is MonoBehaviour m ? new[] { m } : all.SelectMany(x => x.comps.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in bs) if (b.on) { b.on = false; Send(b, "OnDisable"); }
            foreach (var b in bs) if (b.awoken) { b.awoken = false; Send(b, "OnDestroy"); }
            if (o is Component c) { c.destroyed = true; c.go?.comps.Remove(c); return; }
            o.destroyed = true;
            if (o is GameObject root) root.transform.Detach();
            foreach (var x in all) { x.destroyed = true; x.comps.ForEach(k => k.destroyed = true); }
        }
    }

    // Instantiate: clones a hierarchy with its components and serialized field values.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion rot)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            // Objects that are neither GameObjects nor components are copied member by member
            // here, so lists and other reference fields stay shared with the original; Unity
            // clones such objects through serialization, so the copy gets its own values.
            if (src is null) { var copy = original.Copy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var root = Build(src, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            var t = root.transform;
            if (parent is not null) { t.parentT = parent; parent.kids.Add(t); }
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot; }
            else if (parent is null || worldSpace) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            root.name = src.name + "(Clone)";
            root.active = src.active;
            Engine.Refresh(root);
            return map[original];
        }

        // Built inactive, so no message runs before the fields are copied.
        static GameObject Build(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, src.transform is RectTransform, false) { tag = src.tag };
            map[src] = g;
            foreach (var c in src.comps.Where(c => !c.destroyed))
            {
                var d = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType());
                if (!(c is Transform)) g.Attach(d);
                pairs.Add((c, (Component)(map[c] = d)));
            }
            foreach (var k in src.transform.kids)
            {
                var kg = Build(k.gameObject, map, pairs);
                kg.active = k.gameObject.active;
                kg.transform.parentT = g.transform;
                g.transform.kids.Add(kg.transform);
            }
            return g;
        }

        // Engine classes: every field not [NonSerialized]. Game classes: what Unity serializes.
        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = s.GetType(); t is not null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (t.Assembly == engine ? !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsLiteral : Kept(f))
                        f.SetValue(d, Map(f.GetValue(s), map, depth));
        }

        static object Map(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                // Every event comes out empty here; Unity's serializer copies an event's
                // persistent listeners into the clone.
                case UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var na = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < na.Length; i++) na.SetValue(Map(a.GetValue(i), map, depth + 1), i);
                    return na;
                case IList l when IsList(v.GetType()):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Map(x, map, depth + 1));
                    return nl;
            }
            // The game's own [Serializable] classes are copied by value.
            var t = v.GetType();
            if (t.IsClass && t.Assembly != engine && Game(t) && depth < 8 && t.GetConstructor(Type.EmptyTypes) is not null)
            {
                var n = Activator.CreateInstance(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // Unity's serializer leaves no serialized field null: strings, arrays, lists, events and [Serializable] classes get empty values.
        internal static void Fill(object o, int depth = 0)
        {
            for (var t = o.GetType(); t != typeof(object) && t.Assembly != engine; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (Kept(f) && f.GetValue(o) is null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        var ft = f.FieldType;
                        object v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                            : depth < 6 && ft.GetConstructor(Type.EmptyTypes) is not null ? Activator.CreateInstance(ft) : null;
                        if (v is not null && !(v is UnityEventBase) && !(v is IList) && !(v is string) && !(v is Array)) Fill(v, depth + 1);
                        f.SetValue(o, v);
                    }
        }

        static bool Kept(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral
            && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool Game(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.Assembly == engine || Game(t);
        }
    }

    // Inspector and serialization attributes: markers, except RequireComponent and SerializeField which are read.
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// Unity's RangeAttribute keeps min and max in public readonly fields; this stub discards its
    /// arguments.
    /// </summary>
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SpaceAttribute : Attribute { }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        /// <summary>
        /// Only the one-type constructor exists here; Unity's RequireComponent also has
        /// constructors taking two or three types.
        /// </summary>
        public RequireComponent(Type type) { types = new[] { type }; }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
