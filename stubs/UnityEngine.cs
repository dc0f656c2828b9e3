// Stand-in for the Unity engine: only the members the game calls, and a small frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    /// <summary>
    /// Prints only x and y, unlike Unity, which also prints z.
    /// </summary>
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => ((Vector3)this).magnitude;
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Quaternion { public static Quaternion identity; }
public record struct Rect(float x, float y, float width, float height);

/// <summary>
/// A colour is just a name here, unlike Unity's four-float RGBA struct.
/// </summary>
public record struct Color(string name)
{
    public static readonly Color red = new("red"), yellow = new("yellow"), green = new("green"), white = new("white");
    public override string ToString() => name;
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
    public static float value => random.NextSingle();
}

/// <summary>
/// Fixed at 1/60 s, unlike Unity, where it changes each frame, so 60 frames here always make one
/// second.
/// </summary>
public static class Time { public static float deltaTime = 1 / 60f; }
public static class Screen { public static int width = 800, height = 600; }

/// <summary>
/// The button argument is ignored, unlike Unity, which checks the given button.
/// </summary>
public static class Input { public static Vector3 mousePosition; internal static bool tap; public static bool GetMouseButtonDown(int button) => tap; }

public static class Application { public static int loadedLevel; internal static int next = -1; public static void LoadLevel(int level) => next = level; }

public class GUIStyle { }
public class GUIContent { public static GUIContent none = new(); }

// Draws nothing: lists it in Engine.drawn; y counts from the top.
public static class GUI
{
    public static bool Button(Rect r, GUIContent content, GUIStyle style)
    {
        Engine.drawn.Add("button " + r);
        float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
        return Input.tap && x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
    }
    public static void Box(Rect r, GUIContent content, GUIStyle style) => Engine.drawn.Add("box " + r);
    public static void Label(Rect r, string text) => Engine.drawn.Add("label " + text);
    public static void ModalWindow(int id, Rect r, Action<int> window, GUIContent title) { Engine.drawn.Add("window " + r); window(id); }
}

public class Object
{
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var prefab = ((Component)original).gameObject;
        var clone = new GameObject(prefab.name, prefab.components.Where(c => c is not Transform).Select(c => c.Copy()).ToArray()) { tag = prefab.tag };
        clone.transform.position = position;
        Engine.scene.Add(clone);
        return clone.transform;
    }

    /// <summary>
    /// Only a GameObject can be passed here, unlike Unity, which also destroys single components.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => Engine.dying[(GameObject)obj] = Engine.frame + (int)MathF.Round(t / Time.deltaTime);
}

public class GameObject : Object
{
    public string name, tag;
    public List<Component> components = new();
    public Transform transform;

    public GameObject(string name, params Component[] added)
    {
        this.name = name;
        transform = Add(new Transform());
        foreach (var c in added) Add(c);
    }

    T Add<T>(T c) where T : Component { c.gameObject = this; components.Add(c); return c; }
    public T AddComponent<T>() where T : Component, new() => Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public AudioSource audio => GetComponent<AudioSource>();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public AudioSource audio => gameObject.audio;
    public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Copy() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    Vector3 local;
    Transform up;
    public Vector3 forward;
    public Vector3 position { get => up == null ? local : up.position + local; set => local = up == null ? value : value - up.position; }
    public Transform parent { get => up; set { var at = position; up = value; position = at; } }
    public Transform GetChild(int i) => Engine.scene.Where(g => g.transform.up == this).ElementAt(i).transform;
    public void LookAt(Transform target) => forward = (target.position - position).normalized;
}

public class MonoBehaviour : Component
{
    internal bool started;
    /// <summary>
    /// The coroutine first runs at the end of the frame, unlike Unity, which runs it up to its
    /// first yield at once.
    /// </summary>
    public void StartCoroutine(string name) => Engine.routines.Add((IEnumerator)Engine.Call(this, name));
}

public class Camera : Component
{
    /// <summary>
    /// Takes the first camera in the scene, unlike Unity, which takes the one tagged MainCamera.
    /// </summary>
    public static Camera main => Engine.scene.Select(g => g.GetComponent<Camera>()).First(c => c != null);
    public Vector3 ScreenToWorldPoint(Vector3 p) =>
        transform.position + new Vector3((p.x - Screen.width / 2f) / 60, (p.y - Screen.height / 2f) / 60, p.z);
}

public class SpriteRenderer : Component { public Color color = Color.white; }
public class Rigidbody2D : Component { public Vector2 velocity; }
public class Collider2D : Component { public bool isTrigger; }
public class Collision2D { public GameObject gameObject; public Transform transform => gameObject.transform; }

public class AudioSource : Component
{
    public bool isPlaying;
    public float volume = 1, pitch = 1;
    /// <summary>
    /// isPlaying stays true until Stop, unlike Unity, where it clears when the clip ends.
    /// </summary>
    public void Play() { isPlaying = true; Console.WriteLine("sound " + gameObject.name); }
    public void Stop() => isPlaying = false;
}

public static class Engine
{
    public static Action[] levels;
    public static List<GameObject> scene = new();
    public static List<string> drawn = new();
    internal static List<IEnumerator> routines = new();
    internal static Dictionary<GameObject, int> dying = new();
    static HashSet<(Component, Component)> touching = new();
    internal static int frame;

    internal static object Call(object target, string name, params object[] args) =>
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

    static List<MonoBehaviour> Scripts(params GameObject[] objects) => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    static void Send(string name) => Scripts(scene.ToArray()).ForEach(m => Call(m, name));

    public static void Load(int level)
    {
        scene = new();
        routines.Clear(); dying.Clear(); touching.Clear();
        Application.loadedLevel = level;
        levels[level]();
    }

    public static void Tap(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.tap = true;
        Frame();
        Input.tap = false;
    }

    public static void Frame()
    {
        foreach (var m in Scripts(scene.ToArray()).Where(m => !m.started)) { m.started = true; Call(m, "Start"); }
        Send("Update");
        foreach (var body in scene.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
        {
            body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            foreach (var c in scene.Select(g => g.GetComponent<Collider2D>()).Where(c => c != null && c.gameObject != body.gameObject).ToList())
            {
                // Contact here is just centres closer than 0.5 units, and a solid hit only
                // reverses the body's velocity, unlike Unity's physics.
                if (((Vector2)(c.transform.position - body.transform.position)).magnitude >= 0.5f) touching.Remove((body, c));
                else if (touching.Add((body, c)))
                {
                    if (!c.isTrigger) body.velocity = (Vector3)body.velocity * -1;
                    object arg = c.isTrigger ? c : new Collision2D { gameObject = c.gameObject };
                    Scripts(body.gameObject).ForEach(m => Call(m, c.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg));
                }
            }
        }
        Send("LateUpdate");
        drawn.Clear();
        Send("OnGUI");
        for (int i = 0; i < routines.Count; i++) if (!routines[i].MoveNext()) routines.RemoveAt(i--);
        foreach (var d in dying.Where(d => d.Value <= frame).ToList()) { scene.Remove(d.Key); dying.Remove(d.Key); }
        frame++;
        if (Application.next >= 0) { Load(Application.next); Application.next = -1; }
    }
}
