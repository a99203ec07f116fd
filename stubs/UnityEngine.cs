// A plain stand-in for the Unity engine: only what the scripts, example and tests call. One scene, played
// by Engine.Frame; no rendering or physics: collisions are delivered by hand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SN = System.Numerics;

namespace UnityEngine;

#pragma warning disable CS0660, CS0661
public class Object {
    public string name;
    internal bool destroyed;
    // As in Unity, a destroyed object compares equal to null.
    static bool Dead(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Destroys at once in this stub, unlike Unity, which destroys at the end of the current frame.
    /// </summary>
    public static void Destroy(Object o) {
        if (o is GameObject g) {
            Engine.objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
        }
        if (o is Component c) c.gameObject.components.Remove(c);
        o.destroyed = true;
    }
    /// <summary>
    /// Makes an empty object with only a Transform, unlike Unity, which copies the original's
    /// components and children.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        var g = new GameObject(original.name + "(Clone)");
        g.transform.position = position;
        g.transform.rotation = rotation;
        return g;
    }
    public static T FindObjectOfType<T>() => Engine.objects.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
}

public class GameObject : Object {
    internal List<Component> components = new();
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        components.Add(c);
        // Call finds only non-public instance methods, so a public Awake, Start or Update is never
        // called, unlike Unity.
        c.Call("Awake");
        return c;
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    // Awake, Start, Update are called by name.
    internal void Call(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
}
public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour {
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

// Unity's player loop.
public static class Engine {
    public static readonly List<GameObject> objects = new();
    static readonly List<(MonoBehaviour owner, IEnumerator body, double until)> routines = new();
    static double now;

    internal static void Resume(MonoBehaviour owner, IEnumerator body) {
        if (body.MoveNext()) routines.Add((owner, body, now + (body.Current is WaitForSeconds w ? w.seconds : 0)));
    }
    // Start once, then Update, then the coroutines due.
    public static void Frame(float dt) {
        Time.deltaTime = Time.unscaledDeltaTime = dt;
        now += dt;
        var waiting = routines.ToList();
        foreach (var b in objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>()) {
            // Only the object's own activeSelf is checked here; Unity also skips scripts whose
            // parent is inactive.
            if (b.destroyed || !b.enabled || !b.gameObject.activeSelf) continue;
            if (!b.started) { b.started = true; b.Call("Start"); }
            b.Call("Update");
        }
        foreach (var r in waiting.Where(r => r.owner.destroyed || now >= r.until)) {
            routines.Remove(r);
            if (!r.owner.destroyed) Resume(r.owner, r.body);
        }
    }
    public static void Clear() { objects.ToList().ForEach(Object.Destroy); routines.Clear(); }
}

public record WaitForSeconds(float seconds);
public static class Time { public static float deltaTime, unscaledDeltaTime; }

public class Transform : Component {
    Transform _parent;
    Vector3 localPosition;
    Quaternion localRotation = Quaternion.identity;
    public Vector3 position {
        get => _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition;
        set => localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
    }
    public Quaternion rotation {
        get => _parent is null ? localRotation : _parent.rotation * localRotation;
        set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }
    public Vector3 forward => rotation * Vector3.forward;
    public Transform parent { get => _parent; set { var p = position; var r = rotation; _parent = value; position = p; rotation = r; } }
    public void LookAt(Vector3 target) {
        var d = (target - position).normalized;
        rotation = Quaternion.Euler(-MathF.Asin(d.y) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
    }
}

public record struct Vector3(float x, float y, float z) {
    public static Vector3 zero => default;
    public static Vector3 forward => new(0, 0, 1);
    internal SN.Vector3 n => new(x, y, z);
    public static implicit operator Vector3(SN.Vector3 v) => new(v.X, v.Y, v.Z);
    public Vector3 normalized => SN.Vector3.Normalize(n);
    public static float Distance(Vector3 a, Vector3 b) => SN.Vector3.Distance(a.n, b.n);
    public static Vector3 operator +(Vector3 a, Vector3 b) => a.n + b.n;
    public static Vector3 operator -(Vector3 a, Vector3 b) => a.n - b.n;
    public static Vector3 operator *(Vector3 a, float f) => a.n * f;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Quaternion(SN.Quaternion q) {
    public static Quaternion identity => new(SN.Quaternion.Identity);
    // Degrees, turned about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        new(SN.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
    public static Quaternion Inverse(Quaternion r) => new(SN.Quaternion.Inverse(r.q));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
    public static Vector3 operator *(Quaternion a, Vector3 v) => SN.Vector3.Transform(v.n, a.q);
    public Vector3 eulerAngles { get {
        Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
        return new(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
    } }
    static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
}

public record struct Color(float r, float g, float b) {
    public static Color white => new(1, 1, 1);
    public static Color black => new(0, 0, 0);
    public static Color red => new(1, 0, 0);
    public static Color operator *(Color c, float f) => new(c.r * f, c.g * f, c.b * f);
    public static Color operator +(Color c, Color d) => new(c.r + d.r, c.g + d.g, c.b + d.b);
}

public static class Mathf {
    public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
    public static float Abs(float f) => Math.Abs(f);
}
public static class Random {
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
}
public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
    /// <summary>
    /// Draws nothing, unlike Unity, which shows the line in the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
}
public static class Application {
    public static string persistentDataPath => Directory.CreateDirectory(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SurvivalGame")).FullName;
}

public struct RaycastHit { public Collider collider; public float distance; public Vector3 point; public Rigidbody rigidbody; }
public static class Physics {
    /// <summary>
    /// Every Collider is hit as a sphere of its radius around its position, unlike Unity's real
    /// shapes. A miss gives a NaN root, which fails the range test.
    /// </summary>
    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) {
        var d = direction.normalized;
        return (from c in Engine.objects.SelectMany(g => g.components).OfType<Collider>()
                let o = (c.transform.position - origin).n
                let along = SN.Vector3.Dot(o, d.n)
                let t = along - MathF.Sqrt(c.radius * c.radius - o.LengthSquared() + along * along)
                where c.enabled && c.gameObject.activeSelf && t >= 0 && t <= maxDistance
                select new RaycastHit { collider = c, distance = t, point = origin + d * t, rigidbody = c.GetComponent<Rigidbody>() }).ToArray();
    }
}

public class Collider : Behaviour { public float radius = 0.5f; }
public enum RigidbodyInterpolation { None, Interpolate }
/// <summary>
/// AddForce here changes velocity even on a kinematic body, which Unity ignores, and Engine.Frame
/// never moves a body by its velocity.
/// </summary>
public class Rigidbody : Component {
    public bool isKinematic;
    public Vector3 velocity;
    public RigidbodyInterpolation interpolation;
    // What one physics step of 0.02 s does to a body of mass 1.
    public void AddForce(Vector3 force) => velocity += force * 0.02f;
}
public class ConstantForce : Behaviour { }
public record Collision(GameObject gameObject) { public Transform transform => gameObject.transform; }
public class Camera : Behaviour {
    public static Camera main => Engine.objects.Find(g => g.tag == "MainCamera")?.GetComponent<Camera>();
}
public class Light : Behaviour { public float intensity; public Color color; }
public static class RenderSettings { public static Color ambientLight; }
public class Material : Object {
    readonly Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats[name];
}
/// <summary>
/// isPlaying stays true once Play is called; Unity clears it when the clip ends.
/// </summary>
public class AudioSource : Behaviour { public bool isPlaying; public void Play() => isPlaying = true; }
