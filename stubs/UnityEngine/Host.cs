// Stand-in for the Unity engine: the host side (player loop on a virtual clock, scenes, prefabs, input, logs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        public static List<string> Logs = new List<string>();
        public static TextWriter LogWriter;
        public static bool QuitRequested;
        public static int GraphicsMemorySize = 1024;
        public static event Action<float> Tick;
        public static event Action Resetting;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Func<string, GameObject>> prefabFolders = new Dictionary<string, Func<string, GameObject>>();
        static readonly Dictionary<string, GameObject> builtPrefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, string[]> spriteFolders = new Dictionary<string, string[]>();
        internal static int deferAwake;
        internal static int buildingPrefab;
        internal static bool inFrame;
        internal static string pendingScene;
        internal static double pendingAt;
        // What an asynchronous load takes, so that a loading screen is seen before the scene changes.
        internal const double AsyncLoadTime = 1.0;
        internal static AsyncOperation pendingOp;
        internal static string loadedScene = "";
        internal static double now;
        internal static int frameCount;

        // ---------- reset, scenes, prefabs ----------

        public static void Reset(int seed, string prefsFile)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects = new List<GameObject>();
            components = new List<Component>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeEntry>();
            destroyQueue = new List<KeyValuePair<Object, double>>();
            scenes.Clear(); prefabs.Clear(); prefabFolders.Clear(); builtPrefabs.Clear(); spriteFolders.Clear();
            deferAwake = 0; buildingPrefab = 0; inFrame = false;
            pendingScene = null; pendingOp = null; loadedScene = "";
            now = 0; frameCount = 0;
            Input.Reset();
            Logs = new List<string>();
            QuitRequested = false;
            GraphicsMemorySize = 1024;
            Random.rng = new System.Random(seed);
            PlayerPrefs.Load(prefsFile);
            if (Resetting != null) Resetting();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("no scene named " + name);
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && (object)go.transform.parentT == null && !go.dontDestroy) DestroyNow(go);
            Compact();
            loadedScene = name;
            // The builder runs with Awake deferred, then every active component wakes in creation order.
            deferAwake++;
            try { build(); }
            finally { deferAwake--; }
            Wake();
        }

        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
        public static void RegisterPrefabFolder(string folder, Func<string, GameObject> build) { prefabFolders[folder] = build; }
        public static void RegisterSprites(string folder, params string[] names) { spriteFolders[folder] = names; }
        public static Sprite Sprite(string name) { Sprite s = new Sprite(); s.name = name; return s; }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (builtPrefabs.TryGetValue(path, out go)) return go;
            Func<GameObject> build;
            Func<string, GameObject> folderBuild = null;
            int slash = path.LastIndexOf('/');
            if (!prefabs.TryGetValue(path, out build))
            {
                if (slash < 0 || !prefabFolders.TryGetValue(path.Substring(0, slash), out folderBuild)) return null;
            }
            buildingPrefab++;
            try { go = build != null ? build() : folderBuild(path.Substring(slash + 1)); }
            finally { buildingPrefab--; }
            builtPrefabs[path] = go;
            return go;
        }

        internal static string[] SpriteNames(string folder)
        {
            string[] names;
            return spriteFolders.TryGetValue(folder, out names) ? names : new string[0];
        }

        // ---------- objects ----------

        internal static void RegisterObject(GameObject go)
        {
            if (buildingPrefab > 0) { go.isAsset = true; return; }
            objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c.go.isAsset) return;
            components.Add(c);
        }

        // Awake for every active component not yet awake (creation order), unless a builder runs.
        internal static void Wake()
        {
            if (deferAwake > 0) return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.awoken || !mb.IsAlive || !mb.go.activeInHierarchy) continue;
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
        }

        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = Messages.Find(mb.GetType(), name);
            if (m != null) Messages.Invoke(mb, m);
        }

        public static GameObject[] Roots()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed && (object)go.transform.parentT == null) list.Add(go);
            return list.ToArray();
        }

        // Active objects in tree order (roots in creation order, children in sibling order).
        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in Roots()) AddActive(r.transform, list);
            return list;
        }
        static void AddActive(Transform t, List<GameObject> list)
        {
            if (t.go.destroyed || !t.go.activeSelfFlag) return;
            list.Add(t.go);
            foreach (Transform c in t.children.ToArray()) AddActive(c, list);
        }

        public static string PathOf(GameObject go)
        {
            string p = go.name;
            for (Transform t = go.transform.parentT; (object)t != null; t = t.parentT) p = t.go.name + "/" + p;
            return p;
        }

        // Every active object whose path from the root is pathOrName or ends with "/" + pathOrName.
        public static List<GameObject> FindAll(string pathOrName)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in ActiveObjects())
            {
                string p = PathOf(go);
                if (p == pathOrName || p.EndsWith("/" + pathOrName)) list.Add(go);
            }
            return list;
        }

        public static GameObject Find(string pathOrName)
        {
            List<GameObject> list = FindAll(pathOrName);
            foreach (GameObject go in list) if (PathOf(go) == pathOrName) return go;
            return list.Count > 0 ? list[0] : null;
        }

        // ---------- destroy ----------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                Transform tr = go.transform;
                if ((object)tr.parentT != null) tr.parentT.children.Remove(tr);
                tr.parentT = null;
                MarkDestroyed(go);
                StopInactiveCoroutines();
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                // Destroying a Transform destroys its whole GameObject here, whereas Unity refuses
                // to destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.go); return; }
                c.destroyed = true;
                c.go.components.Remove(c);
                StopInactiveCoroutines();
                return;
            }
            obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform ch in go.transform.children) MarkDestroyed(ch.go);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => !c.IsAlive);
        }

        // ---------- coroutines and Invoke ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.IsAlive || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.owner.IsAlive || !co.owner.go.activeInHierarchy) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.lastFrame == frameCount) return false;
            object w = co.waiting;
            if (w == null) return true;
            WaitForSeconds ws = w as WaitForSeconds;
            if (ws != null) return now >= co.resumeAt - 1e-6;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            // Any other yielded value, a nested Coroutine included, resumes the routine on the
            // next frame, whereas Unity waits for a nested coroutine to finish.
            return true;
        }

        // Runs the coroutine to its next yield.
        static void Step(Coroutine co)
        {
            co.lastFrame = frameCount;
            co.waiting = null;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); Finish(co); return; }
            if (!more || !co.owner.IsAlive || co.done) { Finish(co); return; }
            co.waiting = co.routine.Current;
            WaitForSeconds ws = co.waiting as WaitForSeconds;
            if (ws != null) co.resumeAt = now + ws.seconds;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = mb; e.method = method; e.at = now + time; e.repeat = repeat;
            invokes.Add(e);
        }

        // ---------- frames ----------

        public static void Frame() { Frame(null); }

        // Presses the immediate-mode GUI.Button with that label in the next frame's OnGUI pass.
        public static void PressGui(string label) { GUI.pressed = label; }

        // True when an active behaviour draws immediate-mode GUI.
        public static bool HasGui()
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.isActiveAndEnabled && mb.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
            return false;
        }

        // One frame in which uiEvents (a button's onClick, ...) run before Update, as the event system does.
        public static void Frame(Action uiEvents)
        {
            inFrame = true;
            try { RunFrame(uiEvents); }
            finally { inFrame = false; }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && mb.awoken && mb.isActiveAndEnabled) list.Add(mb);
            }
            return list;
        }

        static void CallAll(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour mb in list)
                if (mb.isActiveAndEnabled && mb.started) CallMessage(mb, message);
        }

        static void RunFrame(Action uiEvents)
        {
            float dt = FrameTime;
            frameCount++;
            now += dt;
            Input.BeginFrame();

            Wake();
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                CallMessage(mb, "Start");
            }

            if (uiEvents != null)
            {
                try { uiEvents(); }
                catch (Exception e) { LogException(e); }
            }

            List<MonoBehaviour> live = Live();
            // FixedUpdate runs exactly once per frame, just before Update, with the same 1/60 s
            // step, whereas Unity runs it zero or more times per frame on its own fixed timestep.
            CallAll(live, "FixedUpdate");
            CallAll(live, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner.IsAlive || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co)) Step(co);
            }
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (now < e.at - 1e-6) continue;
                if (!e.owner.IsAlive) { invokes.Remove(e); continue; }
                e.at += e.repeat;
                if (!Messages.Call(e.owner, e.method))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }

            if (Tick != null) Tick(dt);

            foreach (Component c in components.ToArray())
                if (c.IsAlive && !(c is MonoBehaviour)) c.EngineUpdate(dt);

            CallAll(Live(), "LateUpdate");
            CallAll(Live(), "OnGUI");
            GUI.pressed = null;

            foreach (KeyValuePair<Object, double> d in destroyQueue.ToArray())
            {
                if (now < d.Value - 1e-6) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            Compact();
            Input.EndFrame();

            if (pendingScene != null && now >= pendingAt - 1e-6)
            {
                string s = pendingScene;
                AsyncOperation op = pendingOp;
                pendingScene = null; pendingOp = null;
                LoadScene(s);
                if (op != null) op.isDone = true;
            }
        }

        // ---------- input ----------

        public static void MouseDown(Vector3 screen) { Input.Press(screen); }
        public static void MouseMove(Vector3 screen) { Input.mouse = screen; }
        public static void MouseUp(Vector3 screen) { Input.Release(screen); }
        public static Vector3 WorldToScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

        // ---------- animation events ----------

        public static void AddAnimationEvent(Animator animator, string trigger, float time, string method)
        {
            animator.AddEvent(trigger, time, method);
        }
        public static List<string> Triggers(Animator animator) { return animator.triggers; }

        // ---------- logs and quit ----------

        internal static void Log(string message, bool error)
        {
            Logs.Add(message);
            if (LogWriter != null) LogWriter.WriteLine(error ? "error: " + message : message);
        }

        internal static void LogException(Exception e)
        {
            Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, true);
        }

        public static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && mb.isActiveAndEnabled) CallMessage(mb, "OnApplicationQuit");
            }
            QuitRequested = true;
        }
    }

    internal class InvokeEntry
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double at;
        internal float repeat;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public class AsyncOperation
    {
        internal bool isDone;
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime and fixedDeltaTime are always 1/60 s, and realtimeSinceStartup reads the same
        /// virtual clock as time, so it advances only as frames run, unlike Unity's wall-clock
        /// value.
        /// </summary>
        public static float time { get { return (float)Host.now; } }
        public static float deltaTime { get { return Host.FrameTime; } }
        public static float fixedDeltaTime { get { return Host.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)Host.now; } }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        static bool held, downPending, upPending, downNow, upNow;

        internal static void Reset() { mouse = Vector3.zero; held = downPending = upPending = downNow = upNow = false; }
        internal static void Press(Vector3 p) { mouse = p; held = true; downPending = true; }
        internal static void Release(Vector3 p) { mouse = p; held = false; upPending = true; }
        internal static void BeginFrame() { downNow = downPending; upNow = upPending; downPending = upPending = false; }
        internal static void EndFrame() { downNow = upNow = false; }

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is ever reported here, whereas Unity also reports the right and middle
        /// buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }
        public static bool GetMouseButton(int button) { return button == 0 && (held || downNow); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 720 by 1280 pixels whatever the window, whereas Unity reports the
        /// actual resolution.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the host-set GraphicsMemorySize (1024 after Reset), not the device's video memory
        /// as Unity does.
        /// </summary>
        public static int graphicsMemorySize { get { return Host.GraphicsMemorySize; } }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get { return Host.loadedScene; } }

        // Inside a frame the load happens at the end of the frame, as in Unity.
        public static void LoadLevel(string name)
        {
            if (Host.inFrame) { Host.pendingScene = name; Host.pendingAt = Host.now; }
            else Host.LoadScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            // Inside a frame, an asynchronous load always takes AsyncLoadTime (1 s) of virtual
            // time and then happens at the end of the frame that reaches it, whereas Unity's load
            // time depends on the scene's real loading work.
            if (Host.inFrame) { Host.pendingScene = name; Host.pendingOp = op; Host.pendingAt = Host.now + Host.AsyncLoadTime; }
            else { Host.LoadScene(name); op.isDone = true; }
            return op;
        }

        public static void Quit() { Host.Quit(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString(), false); }
        public static void LogError(object message) { Host.Log(message == null ? "Null" : message.ToString(), true); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.LoadPrefab(path); }

        // Art (Sprite, AudioClip): a blank placeholder named after the last path segment.
        public static T Load<T>(string path) where T : Object
        {
            // Any path gives a fresh blank object named after its last segment, so this load never
            // fails, whereas Unity returns null for a path with no asset of that type.
            T art = (T)Activator.CreateInstance(typeof(T), true);
            art.name = path.Substring(path.LastIndexOf('/') + 1);
            return art;
        }

        // Sprites the host registered for the folder.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            // Only names the host registered for the folder come back, always built as Sprites, so
            // a T other than Sprite fails the cast, whereas Unity loads every asset of type T in
            // the folder.
            foreach (string n in Host.SpriteNames(path)) list.Add((T)(Object)Host.Sprite(n));
            return list.ToArray();
        }
    }
}
