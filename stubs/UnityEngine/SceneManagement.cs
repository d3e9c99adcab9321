// Stand-in for UnityEngine.SceneManagement: scenes are built by the host's registered builders
// and load at the end of the frame (see Engine.LoadScene).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        private static Scene s_Active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.RequestScene(sceneName);
        }

        internal static void SceneLoaded(Scene scene)
        {
            s_Active = scene;
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            s_Active = default;
        }
    }
}
