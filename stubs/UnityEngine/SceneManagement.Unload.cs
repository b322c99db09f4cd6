// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes loaded side by side; each
// keeps the root objects its builder made, and unloading a scene destroys them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        static readonly Dictionary<string, List<GameObject>> sceneRoots = new Dictionary<string, List<GameObject>>();

        /// <summary>Keeps the root objects the scene's builder made, apart from those of the other loaded scenes.</summary>
        static void RecordRoots(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) sceneRoots.Clear();
            var taken = sceneRoots.Values.SelectMany(l => l).ToList();
            sceneRoots[scene.name] = Player.objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !taken.Contains(g)).ToList();
        }

        /// <summary>An invalid scene when none of that name is loaded.</summary>
        public static Scene GetSceneByName(string name)
        {
            return sceneRoots.ContainsKey(name) ? new Scene { name = name } : new Scene();
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid() || !sceneRoots.TryGetValue(scene.name, out var roots)) return null;
            var op = new AsyncOperation();
            Player.Schedule(0f, () =>
            {
                sceneRoots.Remove(scene.name);
                foreach (var g in roots) g.DestroyTree();
                sceneUnloaded?.Invoke(scene);
                op.Complete();
            });
            return op;
        }
    }
}
