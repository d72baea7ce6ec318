// Stand-in for the Unity player loop (Unity engine, not available here): the objects of the scene, the
// life-cycle messages found by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplication*), coroutines, Invoke, deferred Destroy and simulated time, one Frame() at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by the same step: 1/targetFrameRate, or 1/30 s when none is
        /// set (60 gives about 0.0167 s). Unity's frame time varies, and an unset rate does not
        /// mean 30 frames a second there.
        /// </summary>
        public static float FrameStep => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
        public static string StreamingAssetsPath;
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        public static bool QuitRequested { get; internal set; }
        public static event Action Updated;
        // Raised at the end of Boot (a fresh app start), so stand-ins of outside SDKs drop their state.
        public static event Action Booted;

        internal static string ResourcesRoot;
        internal static int frame;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; }

        public static void Boot(string projectRoot, string persistentDataPath)
        {
            foreach (var g in objects.ToArray()) if (g.transform._parent == null && !g.destroyed) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); answers.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            frame = 0;
            Time.Reset();
            Application.targetFrameRate = -1;
            Random.InitState(unchecked((int)DateTime.Now.Ticks));   // a new roll each launch, as Unity's
            Input.Reset();
            QuitRequested = false;
            ResourcesRoot = Path.Combine(projectRoot, "Assets", "Resources");
            Resources.ClearCache();
            SceneManagement.SceneManager.Reset();
            Application.dataPath = Path.Combine(projectRoot, "Assets");
            Application.streamingAssetsPath = StreamingAssetsPath ?? Path.Combine(projectRoot, "Assets", "StreamingAssets");
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
            Booted?.Invoke();
        }

        // The root GameObjects of the loaded scene and DontDestroyOnLoad roots, in creation order.
        public static List<GameObject> Roots => objects.FindAll(g => !g.destroyed && g.transform._parent == null);
        internal static List<GameObject> AllObjects() => objects.FindAll(g => !g.destroyed);

        public static void KeyDown(KeyCode key) => Input.pending.Add(key);
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
        internal static void Quit() { QuitRequested = true; Broadcast("OnApplicationQuit"); }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        // Answers of the outside services' stand-ins (stubs/), given on a later frame than the call that
        // asked, after the Update calls, as a real service answers; a new Boot drops them.
        static readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();
        internal static void Later(Action answer) => answers.Add(new KeyValuePair<int, Action>(frame, answer));
        internal static void RunAnswers()
        {
            var due = answers.FindAll(c => c.Key < frame);
            answers.RemoveAll(c => c.Key < frame);
            foreach (var call in due) try { call.Value(); } catch (Exception e) { Debug.LogException(e); }   // logged, as Unity does
        }

        public static void Frame()
        {
            frame++;
            Time.Advance(FrameStep);
            Input.BeginFrame();
            SceneManagement.SceneManager.ProcessPending();
            RunStarts();
            // Only Update and LateUpdate are sent each frame. FixedUpdate and OnGUI, which Unity
            // also calls, never run here, so IMGUI drawing code never runs either.
            foreach (var b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            RunAnswers();
            try { Updated?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            RunInvokes();
            RunCoroutines(false);
            foreach (var b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.timeD + 1e-6) { destroys.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
            Input.EndFrame();
        }

        /// <summary>
        /// Start is called as a plain method, so a Start that returns IEnumerator only builds its
        /// iterator and none of its body runs; Unity runs such a Start as a coroutine.
        /// </summary>
        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var b in behaviours.ToArray())
                    if (!b.started && b.onEnabledCalled && !b.destroyed && b.isActiveAndEnabled) { b.started = true; any = true; Call(b, "Start"); }
            }
        }

        // ---- objects and life cycle ----
        internal static void Register(GameObject g) => objects.Add(g);

        // Puts a tree built off-scene (clone, view) into the scene and runs its Awake/OnEnable.
        // Scripts with an order here wake (Awake, OnEnable) before (negative) or after (positive) the
        // others of the same tree, which wake parent first: Unity's Script Execution Order, a project
        // setting that the start program gives.
        public static readonly Dictionary<string, int> ExecutionOrder = new Dictionary<string, int>();

        internal static void Adopt(GameObject root)
        {
            var added = new List<MonoBehaviour>();
            void Add(GameObject g)
            {
                g.building = false;
                Register(g);
                foreach (var c in g.comps) if (c is MonoBehaviour mb) { behaviours.Add(mb); added.Add(mb); }
                foreach (var ch in g.transform.children) Add(ch.go);
            }
            Add(root);
            foreach (var mb in added.OrderBy(m => ExecutionOrder.TryGetValue(m.GetType().Name, out int o) ? o : 0))
                if (!mb.destroyed && mb.go != null) RefreshState(mb.go, mb);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (!c.go.building) RefreshState(c.go, c);
        }

        // Brings Awake/OnEnable/OnDisable up to date for a subtree (or one component of a GameObject).
        internal static void RefreshState(GameObject g, Component only = null)
        {
            if (g.isPrefab || g.building || g.destroyed) return;
            foreach (var c in g.comps.ToArray())
            {
                if (only != null && c != only) continue;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (g.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                bool want = mb.enabled && g.activeInHierarchy && !mb.destroyed;
                if (want && !mb.onEnabledCalled) { mb.onEnabledCalled = true; Call(mb, "OnEnable"); }
                else if (!want && mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
                if (!g.activeInHierarchy) StopCoroutines(mb, co => true);
            }
            if (only != null) return;
            foreach (var ch in g.transform.children.ToArray()) RefreshState(ch.go);
        }

        internal static void ScheduleDestroy(Object o, float t) => destroys.Add(new KeyValuePair<Object, double>(o, Time.timeD + t));

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                if (!g.isPrefab && !g.building)
                {
                    g.activeSelfField = false;
                    RefreshState(g);
                    SendDestroy(g);
                }
                g.transform._parent?.children.Remove(g.transform);
                MarkDestroyed(g);
                objects.RemoveAll(x => x.destroyed);
                behaviours.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour mb && !c.go.isPrefab)
                {
                    if (mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    Forget(mb);
                    behaviours.Remove(mb);
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else if (o != null) o.destroyed = true;
        }

        static void SendDestroy(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (var ch in g.transform.children.ToArray()) SendDestroy(ch.go);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
            foreach (var ch in g.transform.children) MarkDestroyed(ch.go);
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, co => true);
            invokes.RemoveAll(i => i.owner == mb);
        }

        internal static List<Object> FindAll(Type t)
        {
            var l = new List<Object>();
            foreach (var g in objects)
                if (g.activeInHierarchy)
                {
                    if (t.IsInstanceOfType(g)) l.Add(g);
                    foreach (var c in g.comps) if (!c.destroyed && t.IsInstanceOfType(c)) l.Add(c);
                }
            return l;
        }

        // Called when a scene loads: everything but DontDestroyOnLoad roots goes.
        internal static void DestroyScene()
        {
            foreach (var g in Roots) if (!g.dontDestroy) DestroyNow(g);
            destroys.RemoveAll(d => d.Key.destroyed);
        }

        // ---- messages by name ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var ty = t; ty != null && m == null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                foreach (var mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return methods[key] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        static void Broadcast(string name, params object[] args)
        {
            foreach (var b in behaviours.ToArray()) if (b.isActiveAndEnabled && !b.destroyed) Call(b, name, args);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.timeD + time, rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.due > Time.timeD + 1e-6) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines.ToArray()) if (co.owner == mb && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; moved = false; }
                if (co.done) { coroutines.Remove(co); break; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                co.waitFrame = frame + 1; co.waitFor = null; co.waitUntil = 0; co.endOfFrame = false;
                if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { co.stack.Push(e2); continue; }
                if (y is WaitForSeconds w) co.waitUntil = Time.timeD + w.seconds;
                else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.waitFrame = frame; }
                else co.waitFor = y;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (frame < co.waitFrame || co.waitUntil > Time.timeD + 1e-6) return false;
            switch (co.waitFor)
            {
                case Coroutine c: return c.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.endOfFrame == endOfFrame && Ready(co)) Step(co);
        }
    }
}
