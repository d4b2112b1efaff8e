// Stand-in only (no Unity counterpart): what the host program and the tests need to play Unity's part —
// register scene builders and Resources objects, hold keys, start at build index 0 and run frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        // A scene that SceneManager can load by name or build index; build creates its objects.
        public static void AddScene(string name, int buildIndex, Action build)
        {
            SceneManagement.Scenes.Add(name, buildIndex, build);
        }

        // An asset (a prefab, a mixer…) that Resources.Load finds under path: create makes it outside every scene, and it
        // never receives messages.
        public static void AddResource(string path, Func<Object> create) { Resources.Add(path, Engine.CreateAsset(create)); }

        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }

        // The project's Script Execution Order: the class's Update, LateUpdate and FixedUpdate run before (negative) or
        // after (positive) those of the others (0).
        public static void SetExecutionOrder(Type script, int order) { Engine.executionOrder[script] = order; }

        // Clears every object (also those kept by DontDestroyOnLoad) and loads build index 0, as a fresh start does.
        public static void Boot()
        {
            Application.quitRequested = false;
            Time.timeScale = 1f;
            Engine.Reset();
            Engine.LoadScene(SceneManagement.Scenes.Get(0));
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !Application.quitRequested; i++) Engine.Frame(FrameTime);
        }

        public static bool QuitRequested { get { return Application.quitRequested; } }

        // What the editor's inspector shows: a renderer's own material values (none until the material is used), an
        // animator's state, speed and the triggers still set, and the lines Debug drew this frame.
        public static IReadOnlyDictionary<string, object> MaterialValues(Renderer renderer) { return renderer.MaterialValues; }
        public static string AnimatorState(Animator animator) { return animator.Describe(); }
        public static int DebugLinesDrawn { get { return Debug.lines; } }
    }
}
