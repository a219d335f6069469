// Stand-in for the Unity engine (not the project's code): objects, components, transforms, the
// behaviour lifecycle, coroutines, scenes and the host's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// Imitates Unity's object model in one process: game objects keep their components and children in
/// lists, and Engine runs the lifecycle callbacks by reflection when objects are added, enabled,
/// parented, copied or destroyed. Host.Run advances fixed 0.02-second frames. Each frame loads a
/// queued scene, calls Start and Update, resumes coroutines, then steps physics, camera checks and
/// async scene loads. All of this state is static, and Host.Reset clears it between runs.
/// </summary>
public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    static bool Dead(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();

    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Copy(original, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        => (T)Engine.Copy(original, position, rotation);
    public static void DestroyImmediate(Object o) => Destroy(o);
    public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).persistent = true;

    // At once: OnDisable and OnDestroy run, the object is detached and counts as null, children too.
    public static void Destroy(Object o)
    {
        // Unity defers Destroy to the end of the frame and only DestroyImmediate acts at once.
        // This stub destroys immediately for both, so a destroyed object already reads as null
        // later in the same Update.
        if (Dead(o))
            return;
        if (o is GameObject go)
        {
            go.transform.parent?.children.Remove(go.transform);
            Engine.Kill(go);
        }
        else if (o is Component c && !(c is Transform))
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
                Engine.Close(b);
            c.gameObject.components.Remove(c);
        }
    }

    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

    // An array of that type: active objects, or components on active objects.
    public static Object[] FindObjectsOfType(Type type)
    {
        var found = GameObject.all.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToList();
        var result = (Object[])Array.CreateInstance(type, found.Count);
        found.CopyTo(result);
        return result;
    }
}

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();
    internal bool persistent;
    public string tag = "Untagged";
    public int layer;
    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        all.Add(this);
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Refresh(this);
    }

    public T AddComponent<T>() where T : Component
    {
        var c = (T)Activator.CreateInstance(typeof(T), true);
        c.gameObject = this;
        Engine.Fill(c);
        components.Add(c);
        if (c is MonoBehaviour b)
            Engine.Wake(b);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInParent<T>()
    {
        for (var t = transform; t != null; t = t.parent)
            if (t.gameObject.GetComponent<T>() is T found)
                return found;
        return default;
    }

    // On this object and its descendants, active ones only.
    public T[] GetComponentsInChildren<T>()
    {
        if (!activeInHierarchy)
            return new T[0];
        return components.OfType<T>().Concat(transform.children.SelectMany(k => k.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    /// <summary>
    /// Unity's GameObject.Find also accepts a slash-separated hierarchy path. Here only an exact
    /// name match on an active object counts, and the first in creation order wins.
    /// </summary>
    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    internal bool isOn = true;

    public bool enabled
    {
        get => isOn;
        set { isOn = value; if (this is MonoBehaviour b) Engine.Wake(b); }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, live, started;
    /// <summary>
    /// Unity refuses to start a coroutine on an inactive game object and logs an error. This stub
    /// starts it anyway and runs its first step at once; it is dropped only at the next resume.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public static void print(object message) => Debug.Log(message);
}

// No parent rotation or scale: the world position is the parent's position plus localPosition.
public class Transform : Component
{
    internal Transform parentT;
    Vector3 euler;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    internal Transform() { }

    public Vector3 position
    {
        get => parentT is null ? localPosition : parentT.position + localPosition;
        set => localPosition = parentT is null ? value : value - parentT.position;
    }

    public Vector3 eulerAngles { get => euler; set => euler = Quaternion.Euler(value).eulerAngles; }
    public Quaternion rotation { get => Quaternion.Euler(euler); set => euler = value.eulerAngles; }
    public Transform parent { get => parentT; set => SetParent(value); }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public Transform root => parentT is null ? this : parentT.root;

    // From the yaw (y) and pitch (x).
    public Vector3 forward
    {
        get
        {
            float x = euler.x * Mathf.Deg2Rad, y = euler.y * Mathf.Deg2Rad;
            return new Vector3(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x));
        }
    }

    // Keeps the world position.
    public void SetParent(Transform newParent)
    {
        var world = position;
        parentT?.children.Remove(this);
        parentT = newParent;
        newParent?.children.Add(this);
        position = world;
        Engine.Refresh(gameObject);
    }

    // Sets the yaw and pitch toward the point.
    public void LookAt(Vector3 point)
    {
        var d = point - position;
        if (d.magnitude > 1e-6f)
            eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
    }
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float until;
    internal int frame;
    internal bool done;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AsyncOperation
{
    internal int frames;
    public float progress { get; internal set; }
    public bool allowSceneActivation = true;
}

// The host's player loop (stand-in only).
public static class Host
{
    public const float step = 0.02f;
    internal static int frame;

    public static void Run(float seconds)
    {
        int frames = Math.Max((int)Math.Round(seconds / step), seconds > 0 ? 1 : 0);
        for (int i = 0; i < frames; i++)
            Frame();
    }

    static void Frame()
    {
        SceneManager.LoadPending();
        Time.time = ++frame * step;
        Time.deltaTime = Time.unscaledDeltaTime = step;
        List<MonoBehaviour> list;
        while ((list = Engine.Active<MonoBehaviour>().Where(b => b.live && !b.started).ToList()).Count > 0)
            foreach (var b in list.Where(b => b.live && !b.started))
            {
                b.started = true;
                Engine.Call(b, "Start");
            }
        foreach (var b in Engine.Active<MonoBehaviour>().Where(b => b.live && b.started))
            Engine.Call(b, "Update");
        Engine.ResumeCoroutines();
        // Unity runs the fixed physics step and FixedUpdate before Update. Here physics steps once
        // per frame, after Update and the coroutines, and deltaTime is always the fixed 0.02 s
        // rather than the real frame time.
        Physics.Step();
        Camera.CheckVisibility();
        SceneManager.Advance();
    }

    // For tests: destroys every object without callbacks and clears the stand-ins' state.
    public static void Reset()
    {
        foreach (var go in GameObject.all)
            go.components.Prepend<Object>(go).ToList().ForEach(o => o.destroyed = true);
        GameObject.all.Clear();
        Engine.coroutines.Clear();
        Engine.building = false;
        SceneManager.Clear();
        Physics.touching.Clear();
        Camera.seen.Clear();
        Time.time = frame = 0;
        PlayerPrefs.data = null;
        Social.Clear();
        Handheld.vibrations = 0;
        GooglePlayGames.PlayGamesPlatform.activated = false;
        AdNetwork.Clear();
        Store.answerPaid = false;
    }
}

// Object mechanics shared by the classes above.
internal static class Engine
{
    internal static bool building;
    internal static readonly List<Coroutine> coroutines = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // The method of that name (any visibility, inherited too), with no argument or one; cached per type.
    internal static void Call(MonoBehaviour b, string name, object arg = null)
    {
        var key = (b.GetType(), name);
        if (!methods.TryGetValue(key, out var m))
        {
            for (var t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[key] = m;
        }
        m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
    }

    internal static void Send(GameObject go, string name, object arg = null)
    {
        foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            if (!b.destroyed)
                Call(b, name, arg);
    }

    // Brings a behaviour in line with its object: Awake once active, then OnEnable / OnDisable.
    internal static void Wake(MonoBehaviour b)
    {
        var go = b.gameObject;
        if (building || b.destroyed || !go.activeInHierarchy && !b.live)
            return;
        if (!b.awoken)
        {
            b.awoken = true;
            Call(b, "Awake");
        }
        bool on = !b.destroyed && b.isOn && go.activeInHierarchy;
        if (on == b.live)
            return;
        b.live = on;
        if (!go.activeInHierarchy)
            coroutines.ForEach(c => c.done |= c.owner == b);
        Call(b, on ? "OnEnable" : "OnDisable");
    }

    internal static void Refresh(GameObject go)
    {
        if (building || go.destroyed)
            return;
        var kids = go.transform.children.ToList();
        go.components.OfType<MonoBehaviour>().ToList().ForEach(Wake);
        kids.ForEach(k => Refresh(k.gameObject));
    }

    internal static void Close(MonoBehaviour b)
    {
        coroutines.ForEach(c => c.done |= c.owner == b);
        if (b.live)
            Call(b, "OnDisable");
        if (b.awoken)
            Call(b, "OnDestroy");
        b.live = false;
    }

    internal static void Kill(GameObject go)
    {
        go.destroyed = true;
        GameObject.all.Remove(go);
        foreach (var c in go.components.ToList())
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
                Close(b);
        }
        go.transform.children.ToList().ForEach(k => Kill(k.gameObject));
    }

    // Components of that type on active objects.
    internal static List<T> Active<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    // AddComponent fills null serialized UnityEvents, arrays and lists, as a scene file would.
    internal static void Fill(Component c)
    {
        for (var t = c.GetType(); t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(Declared))
            {
                var ft = f.FieldType;
                if (f.GetValue(c) != null || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                    continue;
                if (ft.IsArray)
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (typeof(UnityEvent).IsAssignableFrom(ft) || IsList(ft))
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
    }

    // Instantiate: copies the tree, then the components' fields with references into the tree re-pointed.
    internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
    {
        var source = original as GameObject ?? ((Component)original).gameObject;
        var (map, pairs) = (new Dictionary<object, object>(ReferenceEqualityComparer.Instance), new List<(Component, Component)>());
        var root = CopyTree(source, null, map, pairs);
        root.name = source.name + "(Clone)";
        root.transform.localPosition = position ?? source.transform.position;
        root.transform.rotation = rotation ?? source.transform.rotation;
        foreach (var (from, to) in pairs)
            CopyFields(from, to, map);
        Refresh(root);
        return (Object)map[original];
    }

    static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
        var (s, t) = (source.transform, go.transform);
        map[source] = go;
        map[s] = t;
        t.parentT = parent;
        parent?.children.Add(t);
        t.localPosition = s.localPosition;
        t.eulerAngles = s.eulerAngles;
        t.localScale = s.localScale;
        foreach (var c in source.components.Where(c => !(c is Transform)))
        {
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.gameObject = go;
            if (n is Behaviour b)
                b.isOn = ((Behaviour)c).isOn;
            go.components.Add(n);
            pairs.Add((c, n));
            map[c] = n;
        }
        foreach (var k in s.children)
            CopyTree(k.gameObject, t, map, pairs);
        return go;
    }

    // Every instance field but the engine's bookkeeping and [NonSerialized] ones.
    static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(Declared))
                if (!f.IsDefined(typeof(NonSerializedAttribute)))
                    f.SetValue(to, Remap(f.GetValue(from), map));
    }

    // Arrays, lists and [Serializable] plain objects are copied; references (delegate targets too) re-pointed.
    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null || v is string || v.GetType().IsValueType)
            return v;
        if (map.TryGetValue(v, out var n))
            return n;
        var type = v.GetType();
        if (v is Array a)
        {
            var copy = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++)
                copy.SetValue(Remap(a.GetValue(i), map), i);
            return copy;
        }
        if (IsList(type))
        {
            var copy = (IList)Activator.CreateInstance(type);
            foreach (var x in (IList)v)
                copy.Add(Remap(x, map));
            return copy;
        }
        if (v is Delegate d)
            return d.GetInvocationList().Aggregate((Delegate)null, (r, x) => Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out var to)
                ? Delegate.CreateDelegate(x.GetType(), to, x.Method) : x));
        if (!type.IsDefined(typeof(SerializableAttribute), false) || v is Object || type.Assembly == typeof(object).Assembly)
            return v;
        var plain = map[v] = Activator.CreateInstance(type, true);
        CopyFields(v, plain, map);
        return plain;
    }

    internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
    {
        var c = new Coroutine { owner = b, routine = routine };
        coroutines.Add(c);
        Step(c);
        return c;
    }

    static void Step(Coroutine c)
    {
        c.frame = Host.frame;
        c.done = true;
        if (c.routine.MoveNext())
        {
            c.done = false;
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    // After Update: a step once a frame has passed and the wait is over; dropped with an inactive owner.
    internal static void ResumeCoroutines()
    {
        foreach (var c in coroutines.ToList())
            if (!c.done && c.frame != Host.frame && Time.time + 1e-4f >= c.until)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else
                    Step(c);
            }
        coroutines.RemoveAll(c => c.done);
    }
}
