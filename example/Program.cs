// The start: does the part of the engine's player, playing the scenes from typed lines.
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// Only fills the layout table; nothing is built until a frame runs a queued scene, so this must
// come before the first Engine.Frame.
Scenes.Register();
// LoadScene just queues the name, and the Frame call below builds Menu and runs its Awake and
// Start, so the first screen already shows it.
SceneManager.LoadScene("Menu");
Engine.Frame();
Console.WriteLine(Player.Screen());
// Reads until standard input ends; a line that Type rejects prints the command list instead of a
// screen.
for (string line; (line = Console.ReadLine()) != null;)
    Console.WriteLine(Player.Type(line) ? Player.Screen() : "commands: enter esc r left right straight play resume menu wait N");

public static class Player
{
    public static bool Type(string line)
    {
        var words = line.Trim().Split();
        // Looked up before the command runs; the Menu scene has no GameManager, so resume and menu
        // do nothing there but still cost one frame.
        var game = Object.FindObjectsOfType<GameManager>().FirstOrDefault();
        switch (words.FirstOrDefault())
        {
            case "enter": Input.KeysDown.Add(KeyCode.Return); break;
            case "esc": Input.KeysDown.Add(KeyCode.Escape); break;
            case "r": Input.KeysDown.Add(KeyCode.R); break;
            case "left": Input.Axes["Horizontal"] = -1; break;
            case "right": Input.Axes["Horizontal"] = 1; break;
            case "straight": Input.Axes["Horizontal"] = 0; break;
            case "play": Object.FindObjectsOfType<Menu>().FirstOrDefault()?.Play(); break;
            case "resume": game?.Resume(); break;
            case "menu": game?.MainMenu(); break;
            // wait N runs Math.Round(N / .02) frames, so wait 1 is 50 frames; it returns early and
            // skips the single frame below.
            case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
                Engine.Frames(seconds);
                return true;
            default: return false;
        }
        // Each other accepted command runs one frame, the only frame in which a typed key reads as
        // down, since the frame clears KeysDown at its end.
        Engine.Frame();
        return true;
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    // The shown UI objects and car parts, and what plays.
    public static string Screen() => $"{SceneManager.ActiveScene} t={Time.time:0.00} car {Find("Car")?.transform.position}\nshown: "
        + string.Join(" ", Engine.Objects.Where(o => o.activeSelf && (o.layer == Scenes.UILayer || o.GetComponent<Renderer>()?.enabled == true))
            .Select(o => o.name)) + "\nplaying: " + string.Join(" ", Object.FindObjectsOfType<Component>()
            .Where(c => c is ParticleSystem { isPlaying: true } or AudioSource { isPlaying: true })
            .Select(c => c is AudioSource a ? $"{c.name}:{a.clip.name}" : c.name));
}
