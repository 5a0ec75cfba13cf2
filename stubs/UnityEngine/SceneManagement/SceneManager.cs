// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager records the scene asked for and logs
// loads and unloads. Plain replacement, not the engine: no scene is loaded.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string lastLoaded { get; private set; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            lastLoaded = sceneName;
            Debug.Log("SceneManager: load scene " + sceneName);
            return new AsyncOperation { isDone = true };
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Debug.Log("SceneManager: unload scene " + sceneName);
            return new AsyncOperation { isDone = true };
        }
    }
}
