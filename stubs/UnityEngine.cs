// A plain stand-in for the Unity engine, which cannot run here: only what the scripts, example and tests call.
using System.Reflection;
using V = System.Numerics.Vector3;
using Q = System.Numerics.Quaternion;

namespace UnityEngine;

public class SerializeField : Attribute { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    internal Vector3(V v) : this(v.X, v.Y, v.Z) { }
    internal V v => new(x, y, z);
    public static Vector3 zero => default;
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static float Distance(Vector3 a, Vector3 b) => V.Distance(a.v, b.v);
    public static Vector3 MoveTowards(Vector3 a, Vector3 b, float d) { var l = Distance(a, b); return l <= d ? b : a + (b - a) * (d / l); }
    public void Normalize() { var l = v.Length(); this = l > 1e-5f ? this * (1 / l) : zero; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.v + b.v);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.v - b.v);
    public static Vector3 operator *(Vector3 a, float f) => new(a.v * f);
    public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
}

public struct Quaternion
{
    internal Q q;
    internal Quaternion(Q q) { this.q = q; }
    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 up) => new(Q.CreateFromRotationMatrix(System.Numerics.Matrix4x4.CreateWorld(default, -forward.v, up.v)));
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(Q.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
    public static Quaternion RotateTowards(Quaternion a, Quaternion b, float degrees)
    {
        var angle = 2 * MathF.Acos(Math.Min(1, MathF.Abs(Q.Dot(a.q, b.q)))) * 180 / MathF.PI;
        return angle == 0 ? b : Slerp(a, b, degrees / angle);
    }
    public static Vector3 operator *(Quaternion r, Vector3 p) => new(V.Transform(p.v, r.q));
}

public class Transform
{
    Vector3 local;
    Transform parent;
    Vector3 Origin => parent?.position ?? Vector3.zero;
    /// <summary>
    /// A child keeps only an offset from its parent's position, unlike Unity, where a child also
    /// turns and scales with its parent.
    /// </summary>
    public Vector3 position { get => Origin + local; set => local = value - Origin; }
    public Quaternion rotation = new(Q.Identity);
    public void Translate(Vector3 by) => position += rotation * by;
    public void Rotate(float x, float y, float z) => rotation = new(rotation.q * Q.CreateFromYawPitchRoll(y * D, x * D, z * D));
    const float D = MathF.PI / 180;
    public void SetParent(Transform p) { var at = position; parent = p; position = at; }
}

public class GameObject
{
    public string name, tag;
    public Transform transform = new();
    internal List<Component> components = new();
    public GameObject(string name) { this.name = name; Engine.Objects.Add(this); }
    public bool CompareTag(string t) => tag == t;
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public bool enabled = true;
    public void Invoke(string method, float delay) => Engine.invokes.Add((Time.time + delay, this, method));
    /// <summary>
    /// The object leaves the scene at once, unlike Unity, which destroys it after the current
    /// frame's updates.
    /// </summary>
    public static void Destroy(GameObject o) => Engine.Objects.Remove(o);
}

public class Rigidbody : Component { public Vector3 velocity; public bool isKinematic; public Vector3 position => transform.position; }
// A sphere of radius 0.5.
public class Collider : Component { public bool isTrigger; }

public class Collision { public GameObject gameObject; }
/// <summary>
/// Once set, isPlaying stays true, unlike Unity, where it turns false when the clip ends.
/// </summary>
public class AudioSource : Component { public bool isPlaying; public void Play() => isPlaying = true; }
public enum KeyCode { Z }
public static class Time { public static float deltaTime, time; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Application { public static event Action quitting; public static void Quit() => quitting?.Invoke(); }

public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    // Buttons and keys (by KeyCode name) pressed this frame.
    public static readonly HashSet<string> down = new();
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    public static bool GetButtonDown(string name) => down.Contains(name);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
}

// The host's part: the live scene and one frame step.
public static class Engine
{
    public static readonly List<GameObject> Objects = new();
    internal static readonly List<(float at, MonoBehaviour b, string method)> invokes = new();
    static readonly HashSet<(Collider, Collider)> touching = new();
    static readonly HashSet<MonoBehaviour> started = new();
    internal static bool inFrame;
    internal static int? load;
    const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static T[] All<T>() => Objects.SelectMany(g => g.components.OfType<T>()).ToArray();
    static void Call(object b, string m, object arg = null) =>
        b.GetType().GetMethod(m, F, arg == null ? Type.EmptyTypes : new[] { arg.GetType() })?.Invoke(b, arg == null ? null : new[] { arg });
    public static void Send(GameObject g, string method, object arg = null) { foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) Call(b, method, arg); }
    // As the engine's scene loader sets a [SerializeField].
    public static void SetField(object o, string field, object value) => o.GetType().GetField(field, F).SetValue(o, value);

    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        inFrame = true;
        var bs = All<MonoBehaviour>().Where(b => b.enabled).ToArray();
        foreach (var b in bs) if (started.Add(b)) Call(b, "Start");
        foreach (var b in bs) if (b.enabled) Call(b, "Update");
        // Velocity moves the body with no gravity, unlike Unity's Rigidbody, which falls by
        // default.
        foreach (var r in All<Rigidbody>()) if (!r.isKinematic) r.transform.position += r.velocity * deltaTime;
        var cs = All<Collider>();
        for (int i = 0; i < cs.Length; i++)
            for (int j = i + 1; j < cs.Length; j++)
            {
                Collider a = cs[i], b = cs[j];
                // Any two colliders closer than 1 touch, with or without a Rigidbody, unlike
                // Unity, which sends these messages only when one of the pair has one.
                bool touch = Vector3.Distance(a.transform.position, b.transform.position) < 1;
                if (touch ? !touching.Add((a, b)) : !touching.Remove((a, b))) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                var m = (trigger ? "OnTrigger" : "OnCollision") + (touch ? "Enter" : "Exit");
                Send(a.gameObject, m, trigger ? b : new Collision { gameObject = b.gameObject });
                Send(b.gameObject, m, trigger ? a : new Collision { gameObject = a.gameObject });
            }
        foreach (var v in invokes.Where(v => v.at <= Time.time).ToArray()) { invokes.Remove(v); Call(v.b, v.method); }
        inFrame = false;
        Input.down.Clear();
        if (load is int scene) { load = null; SceneManagement.SceneManager.LoadScene(scene); }
    }
}
