// Stand-in for the Unity engine: objects and components.
using System.Collections;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        // Child objects are not copied, and the copy is active even when the original is inactive,
        // unlike Unity, whose clone keeps the original's hierarchy and active state.
        foreach (var c in original.components.Skip(1)) c.CopyTo(copy);
        (copy.transform.position, copy.transform.rotation) = (position, rotation);
        return copy;
    }

    /// <summary>
    /// Removes a GameObject from the scene at once and does nothing for a component, whereas Unity
    /// destroys either at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) => Engine.Objects.Remove(obj as GameObject);

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.Objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new() => (T)new T().CopyTo(this, false);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject g, bool clone = true)
    {
        var c = clone ? (Component)MemberwiseClone() : this;
        (c.gameObject, c.name) = (g, g.name);
        g.components.Add(c);
        return c;
    }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool awoke, started;
    public void StartCoroutine(string methodName) => Engine.Resume(this, (IEnumerator)Engine.Call(this, methodName));
}

public class WaitForSeconds(float seconds) { internal float seconds = seconds; }

// Positions and rotations are the world's: a child keeps its place when its parent moves.
public class Transform : Component, IEnumerable
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Transform parent;

    public Vector3 localPosition { get => position; set => position = value; }
    public Quaternion localRotation { get => rotation; set => rotation = value; }

    public Vector3 up => rotation * Vector3.up;
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public void Rotate(float x, float y, float z) => rotation *= Quaternion.Euler(x, y, z);
    public IEnumerator GetEnumerator() => Engine.Objects.Select(o => o.transform).Where(t => t.parent == this).ToList().GetEnumerator();
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float drag;
    internal Vector3 force;
    public Vector3 position { get => transform.position; set => transform.position = value; }
    public void AddForce(Vector3 f) => force += f;
}

// A box along the world axes around the transform's position.
public class Collider : Component
{
    public bool isTrigger;
    public Vector3 size;
    internal Vector3 min => transform.position + size * -.5f;
    internal Vector3 max => transform.position + size * .5f;
}

public class Renderer : Component { public bool enabled = true; }
public class MeshRenderer : Renderer { }

public class AudioClip : Object { }
// Keeps the state of playing; it makes no sound.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool isPlaying;
    bool paused;
    public void Play() => (isPlaying, paused) = (true, false);
    public void Pause() => (isPlaying, paused) = (false, paused || isPlaying);
    public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
}

public class ParticleSystem : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Pause() => isPlaying = false;
}

public struct RaycastHit { public Vector3 normal; }
