// Stand-in of UnityEngine.SceneManagement: one scene, named by UnityHost.SceneName.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = UnityHost.SceneName };
    }
}
