// Stand-in for the Unity engine: scene loading.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // The build settings: the host registers each scene's layout by name.
    public static readonly Dictionary<string, Action> Layouts = new();
    public static string ActiveScene { get; internal set; }
    internal static string next;

    // Loads at the start of the next frame, as the engine does.
    public static void LoadScene(string sceneName) => next = sceneName;
}
