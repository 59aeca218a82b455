// A stand-in for the Unity engine, holding just what the scripts call; it is not the engine.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex { get; internal set; }
}

public static class SceneManager
{
    public static int sceneCountInBuildSettings => Engine.BuildSettings.Count;

    public static Scene GetActiveScene()
    {
        return new Scene { buildIndex = Engine.activeScene };
    }

    // The scene is loaded at the start of the next frame.
    public static void LoadScene(int sceneBuildIndex)
    {
        Engine.sceneToLoad = sceneBuildIndex;
    }
}
