// Stand-in for the Unity engine (UnityEngine.SceneManagement): loading a scene destroys the objects
// not kept with DontDestroyOnLoad and runs the builder that the host registered for that name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    public static partial class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene { name = "" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>The host names a scene and the code that builds its objects.</summary>
        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            var old = active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in Player.objects.ToArray())
                    if (g.transform.parent == null && !g.keepOnLoad) g.DestroyTree();
                sceneUnloaded?.Invoke(old);
            }
            active = new Scene { name = sceneName };
            build();
            RecordRoots(active, mode);
            sceneLoaded?.Invoke(active, mode);
            activeSceneChanged?.Invoke(old, active);
        }

        /// <summary>Loads over the next frames; the switch waits while allowSceneActivation is false.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            void Poll()
            {
                op.progress = 0.9f;
                if (!op.allowSceneActivation) { Player.Schedule(0f, Poll); return; }
                LoadScene(sceneName, mode);
                op.Complete();
            }
            Player.Schedule(0f, Poll);
            return op;
        }

        internal static void Reset() { active = new Scene { name = "" }; }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Web requests go through WWW and BestHTTP here; this only gives the namespace its type.</summary>
    public partial class UnityWebRequest { }
}
