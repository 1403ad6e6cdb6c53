// Stand-in for the Unity engine's scene loading.
namespace UnityEngine.SceneManagement;

public struct Scene { public string name; public int buildIndex; }

public static class SceneManager
{
    // The build order, set by the host.
    public static string[] scenes = { };
    public static event Action<Scene> sceneLoaded;
    static Scene active;
    public static Scene GetActiveScene() => active;
    public static void LoadScene(string name) => LoadScene(Array.IndexOf(scenes, name));
    // Asked during a frame, it loads at its end.
    public static void LoadScene(int index)
    {
        if (Engine.inFrame) { Engine.load = index; return; }
        Engine.Objects.Clear();
        Engine.invokes.Clear();
        active = new Scene { name = scenes[index], buildIndex = index };
        sceneLoaded?.Invoke(active);
    }
}
