// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are the builders that the
// start registers with PlayerLoop.RegisterScene; loads happen at the end of the frame, as in
// Unity, and an unknown name is logged as an error.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int sceneHandle;
        internal Scene(int handle) { sceneHandle = handle; }

        public int handle { get { return sceneHandle; } }
        public string name { get { return PlayerLoop.SceneName(sceneHandle); } }
        public bool isLoaded { get { return name != null; } }
        /// <summary>
        /// Gives the scene's name; Unity gives the path of the scene asset, ending in .unity.
        /// </summary>
        public string path { get { return name; } }
        public bool IsValid() { return isLoaded; }
        public GameObject[] GetRootGameObjects() { return PlayerLoop.RootsOf(sceneHandle); }

        public static bool operator ==(Scene a, Scene b) { return a.sceneHandle == b.sceneHandle; }
        public static bool operator !=(Scene a, Scene b) { return a.sceneHandle != b.sceneHandle; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return sceneHandle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        /// <summary>
        /// Never raised here, since nothing in this class invokes it; Unity raises it when the
        /// active scene changes.
        /// </summary>
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return PlayerLoop.LoadedSceneCount; } }
        public static Scene GetSceneAt(int index) { return PlayerLoop.LoadedSceneAt(index); }
        public static Scene GetActiveScene() { return PlayerLoop.ActiveScene; }
        public static Scene GetSceneByName(string name) { return PlayerLoop.FindLoaded(name); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { PlayerLoop.RequestLoad(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { PlayerLoop.RequestLoad(PlayerLoop.SceneNameAt(sceneBuildIndex) ?? "#" + sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return PlayerLoop.RequestLoadAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(PlayerLoop.SceneNameAt(sceneBuildIndex) ?? "#" + sceneBuildIndex); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return PlayerLoop.RequestUnload(scene); }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        internal static void RaiseUnloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
