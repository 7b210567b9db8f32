// Stand-in for the Unity engine: what the game's scripts call, and the frame loop (Engine), scenes and
// prefabs that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    /// <summary>
    /// Unlike Unity, which copies only serialized state and delays Awake on inactive objects, this
    /// copies every field and calls Awake on every MonoBehaviour in the copy, active or not.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent) {
        var map = new Dictionary<object, object>();
        Copy(original, map);
        foreach (var c in map.Values)
            for (var t = c.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(Engine.Members | BindingFlags.DeclaredOnly))
                    f.SetValue(c, Remap(f.GetValue(c), map));
        var copy = (GameObject)map[original];
        copy.name = original.name + "(Clone)";
        copy.transform.SetParent(parent);
        foreach (var b in map.Values.OfType<MonoBehaviour>()) Engine.Call(b, "Awake");
        return copy;
    }

    static void Copy(GameObject g, Dictionary<object, object> map) {
        map[g] = g.MemberwiseClone();
        Engine.objects.Add((GameObject)map[g]);
        foreach (var c in g.comps) map[c] = c.MemberwiseClone();
        foreach (var child in g.transform.children) Copy(child.gameObject, map);
    }

    static object Remap(object v, Dictionary<object, object> map) {
        if (v != null && map.TryGetValue(v, out var m)) return m;
        if (v is not IList list) return v;
        var copy = (IList)(v is Array a ? a.Clone() : Activator.CreateInstance(v.GetType(), list));
        for (int i = 0; i < copy.Count; i++) copy[i] = Remap(copy[i], map);
        return copy;
    }

    /// <summary>
    /// Only a GameObject can be passed here, as the cast fails for anything else. Unity's Destroy
    /// also takes a component and then removes just that component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) { Engine.destroys.Add(((GameObject)obj, Time.time + t)); }
}

public class GameObject : Object {
    public Transform transform;
    public string tag = "Untagged";
    public bool activeSelf = true;
    internal List<Component> comps = new();

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        if (!Resources.loading) Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only sets the flag. Unity also runs OnEnable or OnDisable here, and Awake on first
    /// activation.
    /// </summary>
    public void SetActive(bool value) { activeSelf = value; }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

    public Component GetComponent(string type) => comps.Find(c => c.GetType().Name == type);

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        comps.Add(c);
        Engine.Call(c, "Awake");
        return c;
    }

    public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
    internal bool started;

    public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }

    public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.b == this); }

    public static void print(object message) { Console.WriteLine(message); }
}

public class Transform : Component {
    Vector3 local;
    public Quaternion rotation;
    public Vector3 localScale = Vector3.one;
    public Transform parent;
    public List<Transform> children = new();

    /// <summary>
    /// Adds only the parent's position, while Unity also applies the parent's rotation and scale.
    /// </summary>
    public Vector3 position {
        get => parent == null ? local : parent.position + local;
        set => local = parent == null ? value : value - parent.position;
    }

    /// <summary>
    /// Keeps the local offset, so the world position shifts with the new parent. Unity's SetParent
    /// keeps the world position by default.
    /// </summary>
    public void SetParent(Transform p) {
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
    }

    public Transform Find(string n) => children.Find(c => c.gameObject.name == n);

    public void Translate(Vector3 v) {
        float a = rotation.angle / Mathf.Rad2Deg;
        position += new Vector3(v.x * MathF.Cos(a) - v.y * MathF.Sin(a), v.x * MathF.Sin(a) + v.y * MathF.Cos(a), v.z);
    }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:0.##}, {y:0.##})";
}

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 right => new Vector2(1, 0);
    public Vector2 normalized { get { float l = MathF.Sqrt(x * x + y * y); return l == 0 ? this : new Vector2(x / l, y / l); } }
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

// Turns around z only: the angle in degrees.
public struct Quaternion {
    public float angle;
    public static Quaternion identity => default;
    public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { angle = angle };
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
    public static Color white => new Color(1, 1, 1);
}

public static class Mathf {
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Time {
    /// <summary>
    /// The frame length is fixed here, whereas in Unity deltaTime varies from frame to frame.
    /// </summary>
    public static float deltaTime = 0.02f;
    public static float time;
}

public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

public class WaitForSeconds {
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class SerializeField : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class SpaceAttribute : Attribute { }

public enum KeyCode { Space, C, X, Z }

// The host sets the keys that go down in the next frame, the two axes and the mouse.
public static class Input {
    public static HashSet<KeyCode> down = new();
    public static Vector2 axis;
    public static Vector3 mousePosition;
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    /// <summary>
    /// Any axis name other than "Horizontal" reads the vertical value. Unity throws for an axis
    /// that is not set up in its input manager.
    /// </summary>
    public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? axis.x : axis.y;
}

/// <summary>
/// There is no gravity: only velocity moves the body, whereas Unity's Rigidbody2D falls under
/// gravity by default.
/// </summary>
public class Rigidbody2D : Component { public Vector2 velocity; }

public class Collider2D : Behaviour { }

public class BoxCollider2D : Collider2D {
    public Vector2 size = new Vector2(1, 1);

    internal bool Overlaps(BoxCollider2D o) {
        Vector3 a = transform.position, b = o.transform.position, sa = transform.localScale, sb = o.transform.localScale;
        return MathF.Abs(a.x - b.x) * 2 < size.x * sa.x + o.size.x * sb.x && MathF.Abs(a.y - b.y) * 2 < size.y * sa.y + o.size.y * sb.y;
    }
}

public class Sprite : Object { }

public class SpriteRenderer : Component { public Sprite sprite; }

public class Animator : Behaviour {
    public Dictionary<string, float> floats;
    public void SetFloat(string name, float value) { (floats ??= new Dictionary<string, float>())[name] = value; }
}

public class AudioSource : Behaviour {
    public bool isPlaying;
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
}

public class Camera : Behaviour {
    /// <summary>
    /// Returns the first active camera whatever its tag. Unity's Camera.main is the first enabled
    /// camera tagged MainCamera.
    /// </summary>
    public static Camera main => Engine.Active<Camera>().FirstOrDefault();
    public Vector3 WorldToScreenPoint(Vector3 p) => p - transform.position;
}

public static class Resources {
    public static Dictionary<string, Func<GameObject>> prefabs = new();
    static Dictionary<string, GameObject> loaded = new();
    internal static bool loading;

    /// <summary>
    /// A name that was never registered throws from the dictionary, where Unity's Resources.Load
    /// returns null.
    /// </summary>
    public static T Load<T>(string path) where T : Object {
        if (!loaded.TryGetValue(path, out var g)) {
            loading = true;
            loaded[path] = g = prefabs[path]();
            loading = false;
        }
        return g as T;
    }
}

// The frame that Unity runs; the host calls Frame once a frame.
public static class Engine {
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static List<GameObject> objects = new();
    internal static List<Action> actions = new();
    internal static List<(MonoBehaviour b, IEnumerator e, float t)> routines = new();
    internal static List<(GameObject g, float t)> destroys = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    public static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToList();

    internal static void Call(object target, string method, params object[] args) {
        target.GetType().GetMethod(method, Members)?.Invoke(target, args);
    }

    internal static void Step(MonoBehaviour b, IEnumerator e) {
        if (e.MoveNext()) routines.Add((b, e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0)));
    }

    internal static void Kill(GameObject g) {
        foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
        g.transform.parent?.children.Remove(g.transform);
        g.destroyed = true;
        g.comps.ForEach(c => c.destroyed = true);
        objects.Remove(g);
    }

    public static void Frame() {
        Time.time += Time.deltaTime;
        var due = actions;
        actions = new();
        due.ForEach(a => a());
        foreach (var b in Active<MonoBehaviour>()) {
            if (!b || !b.enabled || !b.gameObject.activeInHierarchy) continue;
            if (!b.started) Call(b, "Start");
            b.started = true;
            Call(b, "Update");
        }
        foreach (var r in routines.ToList()) {
            if (r.b && r.t > Time.time) continue;
            routines.Remove(r);
            if (r.b) Step(r.b, r.e);
        }
        foreach (var body in Active<Rigidbody2D>()) body.transform.position += body.velocity * Time.deltaTime;
        Triggers();
        foreach (var d in destroys.ToList()) {
            if (d.t > Time.time) continue;
            destroys.Remove(d);
            if (d.g) Kill(d.g);
        }
        Input.down.Clear();
    }

    static void Triggers() {
        var cols = Active<BoxCollider2D>().Where(c => c.enabled).ToList();
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < cols.Count; i++)
            for (int j = i + 1; j < cols.Count; j++)
                if (cols[i].Overlaps(cols[j])) now.Add((cols[i], cols[j]));
        foreach (var (a, b) in now.Except(touching)) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
        foreach (var (a, b) in touching.Except(now)) { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
        touching = now;
    }

    static void Send(Collider2D to, string method, Collider2D other) {
        if (to) foreach (var b in to.gameObject.comps.OfType<MonoBehaviour>().ToList()) Call(b, method, other);
    }
}

public static class SceneManager {
    public static Dictionary<int, Action> scenes = new();

    public static void LoadScene(int index) {
        Engine.actions.Add(() => {
            Engine.objects.Where(g => g.transform.parent == null).ToList().ForEach(Engine.Kill);
            scenes[index]();
        });
    }
}
