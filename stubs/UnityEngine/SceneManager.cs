// Stand-in for UnityEngine.SceneManagement: loading a scene destroys what is not
// DontDestroyOnLoad and runs the builder the host registered under that scene's name.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    internal sealed class AsyncSceneLoad : AsyncOperation
    {
        internal string sceneName;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene }; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncSceneLoad { sceneName = sceneName };
            Host.pendingLoad = op;
            return op;
        }

        /// <summary>At the end of a frame: a load reaches 0.9, then activates once allowed.</summary>
        internal static void Progress(AsyncSceneLoad op)
        {
            if (op.progress < 0.9f) { op.progress = 0.9f; return; }
            if (!op.allowSceneActivation) return;
            Host.pendingLoad = null;
            Host.LoadSceneNow(op.sceneName);
            op.Complete();
        }
    }
}
