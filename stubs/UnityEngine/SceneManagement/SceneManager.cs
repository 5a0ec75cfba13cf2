// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager records the scene asked for (and the
// one unloaded) and logs it. Plain replacement, not the engine: no scene is loaded.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static string lastLoaded { get; private set; }
        public static LoadSceneMode lastLoadMode { get; private set; }
        public static string lastUnloaded { get; private set; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            lastLoaded = sceneName;
            lastLoadMode = mode;
            Debug.Log("SceneManager: load scene " + sceneName + " (" + mode + ")");
            return new AsyncOperation { isDone = true };
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            lastUnloaded = sceneName;
            Debug.Log("SceneManager: unload scene " + sceneName);
            return new AsyncOperation { isDone = true };
        }
    }
}
