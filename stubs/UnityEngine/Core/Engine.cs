// Part of the Unity stand-in: the frame loop (Start, FixedUpdate and physics, Update, coroutines, Invoke, LateUpdate,
// end of frame, deferred Destroy), activation messages, and scene loading. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static SceneData building;
        static float fixedAccumulator;
        internal static (SceneData scene, AsyncOperation op)? pendingLoad;
        internal static event Action frameStarted, frameEnded;

        class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
        }

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            return gameObjects.Where(g => !g.destroyed && !g.isAsset);
        }

        internal static IEnumerable<Object> LiveObjects(bool includeAssets)
        {
            foreach (GameObject g in gameObjects.ToArray())
            {
                if (g.destroyed || (!includeAssets && g.isAsset)) continue;
                yield return g;
                foreach (Component c in g.components.ToArray()) if (!c.destroyed) yield return c;
            }
        }

        // ---- activation ----

        internal static void Activate(Component c)
        {
            if (building != null || c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Messages.Call(b, "Awake");
                }
                if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
            }
            else if (!(c is Behaviour bh) || bh.enabled) c.OnEngineEnable();
        }

        static void Enable(MonoBehaviour b)
        {
            Messages.Call(b, "OnEnable");
            if (!b.started && !b.startQueued)
            {
                b.startQueued = true;
                pendingStarts.Add(b);
            }
        }

        static void Deactivate(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled) Messages.Call(b, "OnDisable");
                b.StopAllCoroutines();
            }
            else if (!(c is Behaviour bh) || bh.enabled) c.OnEngineDisable();
        }

        internal static void EnabledChanged(Behaviour bh)
        {
            if (building != null || bh.destroyed || bh.gameObject == null || bh.gameObject.isAsset || !bh.gameObject.activeInHierarchy) return;
            if (bh is MonoBehaviour b)
            {
                if (!b.awoken) return;
                if (b.enabled) Enable(b);
                else Messages.Call(b, "OnDisable");
            }
            else if (bh.enabled) bh.OnEngineEnable();
            else bh.OnEngineDisable();
        }

        internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
        {
            if (building != null || go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (GameObject g in Subtree(go))
            {
                if (now && !g.activeInHierarchy) continue;
                if (!now && !g.activeSelf && g != go) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (now) Activate(c);
                    else Deactivate(c);
                }
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject g in Subtree(root))
            {
                if (!g.activeInHierarchy || g.destroyed) continue;
                foreach (Component c in g.components.ToArray()) Activate(c);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t) { pendingDestroys.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy && !go.isAsset;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray().Reverse()) DestroyComponent(c, active);
                go.transform.m_Parent?.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy && !c.gameObject.isAsset);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active) Deactivate(c);
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                invokes.RemoveAll(i => i.owner == (object)b);
                if (b.awoken) Messages.Call(b, "OnDestroy");
            }
            c.OnDetached();
            c.destroyed = true;
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });
        }

        // ---- scenes ----

        internal static void LoadScene(SceneData scene)
        {
            foreach (GameObject g in gameObjects.ToArray())
                if (!g.destroyed && g.transform.parent == null && g.sceneData != null && g.sceneData != Scenes.DontDestroyOnLoad)
                    DestroyNow(g);
            Compact();
            Scenes.active = scene;
            Time.timeSinceLevelLoad = 0f;
            building = scene;
            int first = gameObjects.Count;
            try { scene.build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = null; }
            foreach (GameObject g in gameObjects.Skip(first).ToArray())
                if (!g.destroyed && !g.isAsset && g.transform.parent == null) ActivateTree(g);
        }

        internal static Object CreateAsset(Func<Object> create)
        {
            SceneData outer = building;
            building = new SceneData { name = "", buildIndex = -1 };
            try
            {
                Object asset = create();
                GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
                if (go != null) go.transform.root.gameObject.sceneData = null;
                return asset;
            }
            finally { building = outer; }
        }

        internal static void Reset()
        {
            foreach (GameObject g in gameObjects.ToArray())
                if (!g.destroyed && !g.isAsset && g.transform.parent == null) DestroyNow(g);
            Compact();
            pendingStarts.Clear();
            pendingDestroys.Clear();
            invokes.Clear();
            pendingLoad = null;
            fixedAccumulator = 0f;
        }

        static void Compact()
        {
            gameObjects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----

        internal static void Frame(float dt)
        {
            if (pendingLoad.HasValue)
            {
                var load = pendingLoad.Value;
                pendingLoad = null;
                LoadScene(load.scene);
                load.op?.Complete();
            }

            Time.BeginFrame(dt);
            frameStarted?.Invoke();
            RunStarts();

            if (Time.timeScale > 0f)
            {
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    CallAll("FixedUpdate");
                    Time.inFixedStep = false;
                    Physics.Simulate();
                }
            }

            RunStarts();
            CallAll("Update");
            ResumeCoroutines(c => !c.WaitsForEndOfFrame);
            RunInvokes();
            CallAll("LateUpdate");
            ResumeCoroutines(c => c.WaitsForEndOfFrame);

            foreach (var d in pendingDestroys.ToArray())
            {
                if (d.time > Time.time) continue;
                pendingDestroys.Remove(d);
                if (!d.obj.destroyed) DestroyNow(d.obj);
            }
            Compact();
            frameEnded?.Invoke();
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (MonoBehaviour b in batch)
                {
                    b.startQueued = false;
                    if (b.destroyed || b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    if (Messages.Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
        }

        // Scripts run in the order their objects came, except where the project's Script Execution Order puts a class
        // before (negative) or after (positive) the others.
        internal static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

        /// <summary>
        /// Scripts that share an execution order value run in the order their objects and
        /// components were created; Unity gives no such guarantee.
        /// </summary>
        static void CallAll(string method)
        {
            List<MonoBehaviour> due = new List<MonoBehaviour>();
            foreach (GameObject g in gameObjects.ToArray())
                if (!g.destroyed && g.activeInHierarchy && !g.isAsset)
                    foreach (Component c in g.components) if (c is MonoBehaviour b) due.Add(b);
            foreach (MonoBehaviour b in due.OrderBy(b => executionOrder.TryGetValue(b.GetType(), out int order) ? order : 0))
                if (b.started && b.enabled && !b.destroyed && b.gameObject != null && b.gameObject.activeInHierarchy)
                    Messages.Call(b, method);
        }

        static void ResumeCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && which(c) && c.Ready) c.Step();
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Remove(i) || i.owner.destroyed) continue;
                Messages.Call(i.owner, i.method);
            }
        }
    }
}
