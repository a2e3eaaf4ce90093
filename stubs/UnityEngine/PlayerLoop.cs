// The engine stand-in's own loop (Unity engine): it keeps the live objects, calls the
// MonoBehaviour messages in Unity's order, runs coroutines, Invoke and Destroy on a fixed
// frame step, and loads the scenes that the start registers by name. RegisterScene, MakePrefab,
// Reset and Step are the only entry points that Unity itself lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Each Step advances the clock by exactly this amount, so game time runs at a fixed 60
        /// frames a second whatever the real time. In Unity, the frame time follows the real frame
        /// rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        class SceneData { public int handle; public string name; public int buildIndex; }
        class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frames; public SceneData unload; }
        class InvokeEntry { public MonoBehaviour mb; public string method; public float time; public float repeat; public bool cancelled; }

        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static List<SceneData> scenes = new List<SceneData>();
        static SceneData activeScene;
        static int nextSceneHandle;
        static int buildingScene;
        static int suspend;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal const int DontDestroyOnLoadHandle = -1;
        internal static Action PhysicsStep;
        internal static Action TweenUpdate;
        internal static Action LateStep;
        internal static Action OnReset;

        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Drops every object, scene, timer and scheduled call and starts the clock again.
        /// Registered scenes are kept unless clearScenes is set.</summary>
        public static void Reset(bool clearScenes = false)
        {
            if (clearScenes) { sceneBuilders.Clear(); sceneOrder.Clear(); Resources.Clear(); }
            SceneManager.ClearEvents();
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (MonoBehaviour mb in behaviours) mb.destroyed = true;
            objects = new List<GameObject>();
            liveObjects = null;
            behaviours = new List<MonoBehaviour>();
            pendingStart = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeEntry>();
            destroyQueue = new List<KeyValuePair<Object, float>>();
            pendingLoads = new List<PendingLoad>();
            scenes = new List<SceneData>();
            activeScene = null;
            buildingScene = 0;
            suspend = 0;
            fixedAccumulator = 0f;
            Errors.Clear();
            Time.ResetClock();
            Input.Clear();
            Screen.ResetScreen();
            OnReset?.Invoke();
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!sceneBuilders.ContainsKey(name)) sceneOrder.Add(name);
            sceneBuilders[name] = build;
        }

        /// <summary>Marks an object tree as a prefab asset: it stays out of every scene and is never
        /// awoken or found, and Instantiate makes live copies of it.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.transform.SetParent(null, false);
            root.isPrefab = true;
            liveObjects = null;
            return root;
        }

        /// <summary>Loads a registered scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(string name) { LoadNow(name, LoadSceneMode.Single); }

        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // The 1e-6 margin lets an accumulator that is a rounding error short of fixedDeltaTime
            // still run a fixed step. Unlike Unity, nothing here limits the fixed steps per frame
            // by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                CallAll("FixedUpdate");
                PhysicsStep?.Invoke();
                ResumeCoroutines(c => c.waitingOn is WaitForFixedUpdate);
                Time.EndFixed();
            }
            RunStarts();
            RunInvokes();
            CallAll("Update");
            ResumeCoroutines(ReadyAfterUpdate);
            TweenUpdate?.Invoke();
            CallAll("LateUpdate");
            LateStep?.Invoke();
            ResumeCoroutines(c => c.waitingOn is WaitForEndOfFrame);
            RunDestroys();
            RunSceneLoads();
            Input.AfterFrame();
        }

        // ---------------------------------------------------------------- objects

        internal static void Register(GameObject go)
        {
            go.sceneHandle = buildingScene != 0 ? buildingScene : activeScene != null ? activeScene.handle : 0;
            objects.Add(go);
            liveObjects = null;
        }

        static List<GameObject> liveObjects;

        /// <summary>The live objects of the scenes, kept until an object comes, goes or moves.</summary>
        internal static IEnumerable<GameObject> LiveObjects()
        {
            if (liveObjects == null) liveObjects = objects.Where(g => !g.destroyed && !g.InPrefab).ToList();
            return liveObjects;
        }

        internal static List<GameObject> ActiveSubtree(GameObject go) { return go.Subtree(false).ToList(); }

        internal static void ActiveChanged(GameObject go, List<GameObject> before)
        {
            liveObjects = null;
            List<GameObject> now = ActiveSubtree(go);
            foreach (GameObject g in before)
                if (!now.Contains(g)) Deactivate(g);
            if (suspend > 0) return;
            foreach (GameObject g in now)
                if (!before.Contains(g)) Activate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Awaken(mb);
            }
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (!mb.destroyed && mb.enabledField && !mb.onEnableCalled && mb.go.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            mb.onEnableCalled = true;
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
            Call(mb, "OnEnable", null, false);
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.onEnableCalled = false;
            Call(mb, "OnDisable", null, false);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    if (mb.onEnableCalled) Disable(mb);
                }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (suspend == 0 && mb.go.activeInHierarchy) Awaken(mb);
        }

        internal static void Instantiated(GameObject root)
        {
            foreach (GameObject g in root.Subtree(true))
                behaviours.AddRange(g.components.OfType<MonoBehaviour>());
            if (suspend > 0) return;
            foreach (GameObject g in root.Subtree(false).ToList())
                if (g.activeInHierarchy) Activate(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
            if (mb.enabledField && !mb.onEnableCalled) Enable(mb);
            else if (!mb.enabledField && mb.onEnableCalled) Disable(mb);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g == null) return;
            if (g.transform.parentField != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.sceneHandle = DontDestroyOnLoadHandle;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g) DestroyTree(g);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Retire(mb, c.go.activeInHierarchy);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            List<GameObject> tree = g.Subtree(true).ToList();
            foreach (GameObject t in tree)
                foreach (MonoBehaviour mb in t.components.OfType<MonoBehaviour>().ToArray())
                    Retire(mb, t.activeInHierarchy);
            if (g.transform.parentField != null) g.transform.parentField.children.Remove(g.transform);
            foreach (GameObject t in tree)
            {
                foreach (Component c in t.components) c.destroyed = true;
                t.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
            liveObjects = null;
        }

        static void Retire(MonoBehaviour mb, bool active)
        {
            if (mb.destroyed) return;
            StopCoroutines(mb, co => true);
            CancelInvoke(mb, null);
            if (active && mb.onEnableCalled) Disable(mb);
            if (mb.awoken) Call(mb, "OnDestroy", null, false);
            mb.destroyed = true;
            behaviours.Remove(mb);
            pendingStart.Remove(mb);
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = destroyQueue.Where(e => Time.time >= e.Value).ToList();
            destroyQueue.RemoveAll(e => Time.time >= e.Value);
            foreach (KeyValuePair<Object, float> e in due) DestroyNow(e.Key);
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static void CallAwake(ScriptableObject so)
        {
            Call(so, "Awake", null, false);
            Call(so, "OnEnable", null, false);
        }

        internal static bool HasMethod(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name) != null; }

        /// <summary>Calls a message by name, passing value where the method takes a parameter;
        /// an exception is logged, as Unity does, and the loop goes on.</summary>
        internal static object Call(object mb, string name, object value, bool withValue)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static bool SendMessage(GameObject g, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed || FindMethod(mb.GetType(), name) == null) continue;
                received = true;
                Call(mb, name, value, true);
            }
            return received;
        }

        /// <summary>Sends a physics message (OnTriggerEnter2D, ...) to the enabled scripts of an object.</summary>
        internal static void SendPhysics(GameObject g, string name, object value)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed && mb.enabledField && mb.awoken) Call(mb, name, value, true);
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabledField && mb.go.activeInHierarchy && FindMethod(mb.GetType(), name) != null)
                    Call(mb, name, null, false);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || mb.started || !mb.enabledField || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    if (Call(mb, "Start", null, false) is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
        }

        // ---------------------------------------------------------------- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastStepFrame = Time.frameCount;
            co.waitingOn = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                co.waitingOn = y;
                return;
            }
        }

        static bool ReadyAfterUpdate(Coroutine co)
        {
            object w = co.waitingOn;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
            return co.lastStepFrame < Time.frameCount;
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)mb && which(co)) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { mb = mb, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (e.mb == (object)mb && (method == null || e.method == method)) e.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || Time.time < e.time) continue;
                if (e.mb.destroyed) { e.cancelled = true; continue; }
                if (e.repeat > 0f) e.time += e.repeat;
                else e.cancelled = true;
                if (!HasMethod(e.mb, e.method))
                    Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.mb, e.method, null, false);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---------------------------------------------------------------- scenes

        internal static bool SceneExists(string name) { return sceneBuilders.ContainsKey(name); }
        internal static int BuildIndex(string name) { return sceneOrder.IndexOf(name); }
        internal static string SceneNameAt(int buildIndex) { return buildIndex >= 0 && buildIndex < sceneOrder.Count ? sceneOrder[buildIndex] : null; }
        internal static int LoadedSceneCount { get { return scenes.Count; } }
        internal static Scene LoadedSceneAt(int i) { return new Scene(scenes[i].handle); }
        internal static Scene ActiveScene { get { return new Scene(activeScene != null ? activeScene.handle : 0); } }
        internal static Scene FindLoaded(string name)
        {
            SceneData d = scenes.Find(x => x.name == name);
            return new Scene(d != null ? d.handle : 0);
        }
        internal static string SceneName(int handle)
        {
            if (handle == DontDestroyOnLoadHandle) return "DontDestroyOnLoad";
            SceneData d = scenes.Find(x => x.handle == handle);
            return d != null ? d.name : null;
        }
        internal static GameObject[] RootsOf(int handle)
        {
            return objects.Where(g => !g.destroyed && !g.isPrefab && g.transform.parentField == null && g.sceneHandle == handle).ToArray();
        }

        static void LogMissingScene(string name)
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        internal static void RequestLoad(string name, LoadSceneMode mode)
        {
            if (!SceneExists(name)) { LogMissingScene(name); return; }
            pendingLoads.Add(new PendingLoad { name = name, mode = mode });
        }

        internal static AsyncOperation RequestLoadAsync(string name, LoadSceneMode mode)
        {
            if (!SceneExists(name)) { LogMissingScene(name); return null; }
            PendingLoad p = new PendingLoad { name = name, mode = mode, op = new AsyncOperation() };
            pendingLoads.Add(p);
            return p.op;
        }

        internal static AsyncOperation RequestUnload(Scene scene)
        {
            SceneData d = scenes.Find(x => x.handle == scene.handle);
            if (d == null) { Debug.LogError("Scene to unload is invalid"); return null; }
            PendingLoad p = new PendingLoad { unload = d, op = new AsyncOperation() };
            pendingLoads.Add(p);
            return p.op;
        }

        static void RunSceneLoads()
        {
            while (pendingLoads.Count > 0)
            {
                PendingLoad p = pendingLoads[0];
                if (p.op != null && p.unload == null)
                {
                    p.frames++;
                    // Progress rises by 0.3 a frame until it reaches 0.9 (0.3, 0.6, 0.9), so an
                    // async load finishes no earlier than the third frame end after the request.
                    // In Unity the pace follows the real loading work, though there too progress
                    // holds at 0.9 while allowSceneActivation is false.
                    p.op.progressField = Mathf.Min(0.9f, p.frames * 0.3f);
                    if (p.op.progressField < 0.9f || !p.op.allowSceneActivation) return;
                }
                pendingLoads.RemoveAt(0);
                if (p.unload != null) Unload(p.unload);
                else LoadNow(p.name, p.mode);
                p.op?.Finish();
            }
        }

        static void Unload(SceneData d)
        {
            foreach (GameObject root in RootsOf(d.handle)) DestroyTree(root);
            scenes.Remove(d);
            if (activeScene == d) activeScene = scenes.FirstOrDefault();
            SceneManager.RaiseUnloaded(new Scene(d.handle));
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (!SceneExists(name)) { LogMissingScene(name); return; }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in objects.Where(g => !g.destroyed && !g.isPrefab && g.transform.parentField == null && g.sceneHandle != DontDestroyOnLoadHandle).ToList())
                    DestroyTree(root);
                foreach (SceneData old in scenes.ToList()) { scenes.Remove(old); SceneManager.RaiseUnloaded(new Scene(old.handle)); }
                activeScene = null;
            }
            SceneData d = new SceneData { handle = ++nextSceneHandle, name = name, buildIndex = BuildIndex(name) };
            scenes.Add(d);
            if (activeScene == null) activeScene = d;
            int outer = buildingScene;
            buildingScene = d.handle;
            suspend++;
            // The scene is made by calling the registered builder instead of reading saved scene
            // data. An exception thrown while building is logged, and the objects built so far
            // stay in the scene.
            try { sceneBuilders[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { suspend--; }
            // Awake and OnEnable are held back while the builder runs. They then go through the
            // scene root by root, top down, once the whole tree exists, and before sceneLoaded is
            // raised.
            if (suspend == 0)
                foreach (GameObject root in RootsOf(d.handle))
                    foreach (GameObject g in root.Subtree(false).ToList())
                        if (g.activeInHierarchy) Activate(g);
            buildingScene = outer;
            SceneManager.RaiseLoaded(new Scene(d.handle), mode);
        }
    }
}
