// Stand-in for the Unity engine's scene manager: scenes by build index, built by the host. Loads take
// effect at the end of the frame; the loaded scene becomes the active one.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index;

        internal Scene(int index) { this.index = index; }

        public string name { get { return Engine.SceneName(index); } }
        public bool isLoaded { get { return Engine.loaded.Contains(index); } }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Engine.RequestLoad(sceneBuildIndex, mode == LoadSceneMode.Single);
        }

        /// <summary>progress rises to 0.9 over frames; the scene loads once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.asyncLoad = new AsyncOperation { index = sceneBuildIndex };
            return Engine.asyncLoad;
        }

        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }

        /// <summary>A loaded scene with that name; else an invalid one.</summary>
        public static Scene GetSceneByName(string name) { return new Scene(Engine.LoadedScene(name)); }

        /// <summary>False where the scene is not loaded.</summary>
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            Engine.activeScene = scene.index;
            return true;
        }
    }
}
