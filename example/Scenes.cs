// Does the part of the engine's scene files: lays out the scenes and fills the serialized fields.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const int UILayer = 5, GroundLayer = 8;

    /// <summary>
    /// Stores builders only: Engine.Frame clears the object list and runs the one for the queued
    /// scene, so each load makes fresh objects. Level1 leads to Level2, and Level2 back to Menu.
    /// </summary>
    public static void Register()
    {
        SceneManager.Layouts["Menu"] = () => Set(Add<Menu>("Menu"), ("Level", "Level1"));
        SceneManager.Layouts["Level1"] = () => Level("Level1", "Level2");
        SceneManager.Layouts["Level2"] = () => Level("Level2", "Menu");
    }

    static void Level(string level, string nextLevel)
    {
        // Solid ground with its top face at y 0, spanning x -20..20 and z -5..125; its layer is
        // the one in the car's ground mask (1 << 8 = 256).
        Box("Ground", new(0, -.5f, 60), new(40, 1, 130)).layer = GroundLayer;
        // A 0.5 cube centred at y .25 rests on that top face; it is the body the physics step
        // moves.
        var sphere = Box("Sphere", new(0, .25f, 0), new(.5f, .5f, .5f)).AddComponent<Rigidbody>();
        sphere.drag = 3;
        // A trigger box without a Rigidbody, so the physics step never pushes it and it raises
        // trigger events instead.
        var car = Box("Car", sphere.position, new(1, 1, 2), true);
        // Transforms hold world positions, so putting Body and Wheels under CarModel does not move
        // them.
        var model = new GameObject("CarModel").transform;
        model.parent = car.transform;
        foreach (var part in new[] { "Body", "Wheels" }) Add<MeshRenderer>(part).transform.parent = model;
        var game = Add<GameManager>("GameManager");
        Set(car.AddComponent<CarMovement>(), ("sphereRB", sphere), ("groundLayer", (LayerMask)(1 << GroundLayer)));
        Set(car.AddComponent<CarHealth>(), ("CarModel", model), ("gameManager", game),
            ("HealthUI", new[] { Ui("Heart1"), Ui("Heart2"), Ui("Heart3") }));
        car.AddComponent<AudioSource>().clip = Clip("hit");
        // Each name is both the new UI object's name and the GameManager field it fills.
        foreach (var panel in "PausePanel DeathPanel EnterPanel OnePanel TwoPanel ThreePanel GoPanel Clear".Split())
            Set(game, (panel, Ui(panel)));
        foreach (var particles in "Dust1 Dust2 Death".Split()) Set(game, (particles, Add<ParticleSystem>(particles)));
        var music = Add<AudioSource>("bgmSource");
        music.clip = Clip("music");
        Set(game, ("Car", car), ("bgmSource", music), ("sfxSource", Add<AudioSource>("sfxSource")),
            ("SFX", "countdown resume death".Split().Select(Clip).ToArray()), ("Level", level), ("NextLevel", nextLevel));

        // Four obstacle prefabs of widths 1, 1.5, 2 and 1.2 at the origin; deactivating them keeps
        // physics and FindObjectsOfType off them, while Instantiate can still copy them.
        var obstacles = new[] { 1, 1.5f, 2, 1.2f }.Select(width => Box("Obstacle", default, new(width, 1, 1), true, "Obstacle")).ToArray();
        Array.ForEach(obstacles, prefab => prefab.SetActive(false));
        foreach (var z in new[] { 20, 40, 60 }) Set(Add<RandomObstacle>("Spawn", new(0, .5f, z)), ("obstacles", obstacles));
        // Trigger boxes for the pickup and the two lines: Heal at z 80, ClearLine at 100 and
        // Finish at 115, the lines spanning the ground's full width.
        Box("Heal", new(0, .5f, 80), new(1, 1, 1), true, "Heal").AddComponent<ObjectBounce>();
        Box("ClearLine", new(0, 1, 100), new(40, 2, 1), true, "Clear");
        Box("Finish", new(0, 1, 115), new(40, 2, 1), true, "Finish");
    }

    static T Add<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.position = position;
        return o.AddComponent<T>();
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, string tag = "Untagged")
    {
        var box = Add<Collider>(name, position);
        (box.size, box.isTrigger, box.gameObject.tag) = (size, trigger, tag);
        return box.gameObject;
    }

    static GameObject Ui(string name) => new(name) { layer = UILayer };
    static AudioClip Clip(string name) => new() { name = name };

    // As the engine's serializer does.
    static void Set(object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
