// Stand-in for UnityEngine.SceneManagement.SceneManager and AsyncOperation (Unity engine, not available
// here): a scene is Assets/Resources/Scenes/<name>.json, a JSON array of root nodes. Loading waits for
// the next frame, destroys what isn't DontDestroyOnLoad and builds the scene's roots.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();

        internal static void Reset() => pending.Clear();

        public static void LoadScene(string sceneName) => pending.Add((sceneName, null));
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, op));
            return op;
        }

        // At the start of a frame: loads the requested scenes, in order; an async load waiting for
        // activation holds back the ones after it.
        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var (name, op) = pending[0];
                if (op != null) { op.progress = 0.9f; if (!op.allowSceneActivation) return; }
                pending.RemoveAt(0);
                Load(name);
                if (op != null) op.progress = 1;
            }
        }

        static void Load(string name)
        {
            string file = Path.Combine(Engine.ResourcesRoot, "Scenes", name + ".json");
            if (!File.Exists(file)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no " + file); return; }
            var roots = new List<GameObject>();
            foreach (var n in ViewBuilder.ReadJson(file).EnumerateArray()) roots.Add(ViewBuilder.BuildRoot(n, false, "scene " + name));
            Engine.DestroyScene();
            foreach (var r in roots) Engine.Adopt(r);
        }
    }
}
