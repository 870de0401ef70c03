// Stand-in for the Unity engine: time, input, physics and the player loop.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime => Engine.Step * timeScale;
    public static float time { get; internal set; }
}

public enum KeyCode { Return, Escape, R }

public static class Input
{
    // The host's: keys that go down in the next frame, and axis values that hold until changed.
    public static readonly HashSet<KeyCode> KeysDown = new();
    public static readonly Dictionary<string, float> Axes = new();
    public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
    /// <summary>
    /// Returns the stored value at once, with no smoothing.
    /// </summary>
    public static float GetAxis(string axisName) => Axes.GetValueOrDefault(axisName);
}

public static class Physics
{
    static readonly HashSet<(Collider, Collider)> touching = new();

    // The levels are flat: a ray hits the top face of a solid box.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
    {
        var found = Solids().Any(c => (layerMask & 1 << c.gameObject.layer) != 0
            && (c.max.y - origin.y) / direction.y is var d and >= 0 && d <= maxDistance
            && origin + direction * d is var p && p.x >= c.min.x && p.x <= c.max.x && p.z >= c.min.z && p.z <= c.max.z);
        hit = new() { normal = found ? Vector3.up : default };
        return found;
    }

    static IEnumerable<Collider> Solids() => Object.FindObjectsOfType<Collider>().Where(c => !c.isTrigger);

    static bool Overlap(Collider a, Collider b) => a.min.x < b.max.x && b.min.x < a.max.x
        && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

    internal static void Step()
    {
        foreach (var body in Object.FindObjectsOfType<Rigidbody>())
        {
            body.velocity = (body.velocity + body.force * Time.deltaTime) * (1 - body.drag * Time.deltaTime);
            body.position += body.velocity * Time.deltaTime;
            body.force = default;
            var own = body.GetComponent<Collider>();
            foreach (var solid in Solids().Where(s => s != own && Overlap(own, s)))
            {
                body.position = new(body.position.x, solid.max.y + own.size.y / 2, body.position.z);
                body.velocity.y = Math.Max(body.velocity.y, 0);
            }
        }
        var all = Object.FindObjectsOfType<Collider>();
        // Any overlapping pair with a trigger raises OnTriggerEnter, with no Rigidbody needed and
        // no stay or exit messages, unlike Unity.
        var now = all.SelectMany((a, i) => all.Skip(i + 1).Where(b => a.gameObject != b.gameObject
            && (a.isTrigger || b.isTrigger) && Overlap(a, b)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching))
        {
            Engine.Send(a.gameObject, "OnTriggerEnter", b);
            Engine.Send(b.gameObject, "OnTriggerEnter", a);
        }
        touching.Clear();
        touching.UnionWith(now);
    }
}

public static class Engine
{
    internal const float Step = .02f;
    public static readonly List<GameObject> Objects = new();
    static int frame;
    static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> waiting = new();

    public static void Frames(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / Step); i++) Frame();
    }

    public static void Frame()
    {
        if (SceneManager.next is { } scene)
        {
            (SceneManager.ActiveScene, SceneManager.next) = (scene, null);
            Objects.Clear();
            SceneManager.Layouts[scene]();
        }
        // Objects made during a frame get Awake and Start only in the next frame, unlike Unity,
        // which calls Awake when the object is created.
        Each(b => InScene(b) && !b.awoke && (b.awoke = true), "Awake");
        Each(b => Live(b) && !b.started && (b.started = true), "Start");
        Each(Live, "FixedUpdate");
        Physics.Step();
        // The clock moves by (int)timeScale steps, so a scale of 0.5 stops it, whereas Unity's
        // Time.time would advance at half speed.
        Time.time = (frame += (int)Time.timeScale) * Step;
        Each(Live, "Update");
        foreach (var w in waiting.Where(w => w.frame <= frame).ToList())
        {
            waiting.Remove(w);
            if (InScene(w.owner)) Resume(w.owner, w.routine);
        }
        Input.KeysDown.Clear();
    }

    static bool InScene(MonoBehaviour b) => Objects.Contains(b.gameObject) && b.gameObject.activeSelf;
    static bool Live(MonoBehaviour b) => InScene(b) && b.enabled;

    static void Each(Func<MonoBehaviour, bool> when, string message, params object[] args)
    {
        foreach (var b in Objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            if (when(b)) Call(b, message, args);
    }

    internal static void Send(GameObject o, string message, object arg) => Each(b => b.gameObject == o && Live(b), message, arg);

    internal static object Call(MonoBehaviour b, string method, params object[] args) =>
        b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

    // Runs a coroutine to its next yield and keeps it until its wait is over.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            waiting.Add((owner, routine, frame + (int)Math.Round(((routine.Current as WaitForSeconds)?.seconds ?? 0) / Step)));
    }
}
