// Stand-in for Unity's SceneManagement (Scene, SceneManager) and AsyncOperation: scenes are built by the builders the host
// registered; a load replaces every object not kept by DontDestroyOnLoad on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal string name;
        internal int buildIndex;
        internal Action build;
    }

    internal static class Scenes
    {
        static readonly List<SceneData> registered = new List<SceneData>();
        internal static readonly SceneData DontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
        internal static SceneData active = new SceneData { name = "", buildIndex = -1, build = () => { } };

        internal static void Add(string name, int buildIndex, Action build)
        {
            registered.RemoveAll(s => s.name == name);
            registered.Add(new SceneData { name = name, buildIndex = buildIndex, build = build });
        }

        internal static SceneData Get(string name) { return registered.FirstOrDefault(s => s.name == name); }
        internal static SceneData Get(int buildIndex) { return registered.FirstOrDefault(s => s.buildIndex == buildIndex); }

        // A fresh instance per load, as each load of a scene is a new scene.
        internal static AsyncOperation Load(SceneData s, string what)
        {
            if (s == null)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            Engine.pendingLoad = (new SceneData { name = s.name, buildIndex = s.buildIndex, build = s.build }, op);
            return op;
        }
    }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }
        public int buildIndex { get { return data?.buildIndex ?? -1; } }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.data == rhs.data; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.data != rhs.data; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return data?.GetHashCode() ?? 0; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(Scenes.active); }

        public static Scene GetSceneByName(string name)
        {
            // Only the active scene can match in this stub, unlike Unity, where any loaded scene
            // matches the name; any other name gives a Scene with no data, whose name is null and
            // buildIndex -1.
            return Scenes.active.name == name ? new Scene(Scenes.active) : new Scene(null);
        }

        public static void LoadScene(string sceneName) { Scenes.Load(Scenes.Get(sceneName), sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Scenes.Load(Scenes.Get(sceneBuildIndex), sceneBuildIndex.ToString()); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Scenes.Load(Scenes.Get(sceneName), sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Scenes.Load(Scenes.Get(sceneBuildIndex), sceneBuildIndex.ToString()); }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// This stub reports only isDone, unlike Unity's AsyncOperation, which also has progress,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        internal void Complete() { isDone = true; }
    }
}
