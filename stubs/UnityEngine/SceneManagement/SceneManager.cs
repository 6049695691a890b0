// Stand-in of UnityEngine.SceneManagement: one scene, named by UnityHost.SceneName.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
        public int buildIndex => 0;
        public GameObject[] GetRootGameObjects() => UnityHost.Roots().ToArray();
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = UnityHost.SceneName };
        public static int sceneCount => 1;
        // No scene files: loading a scene just renames the active one.
        public static void LoadScene(string sceneName) => UnityHost.SceneName = sceneName;
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
    }
}
