// Stand-in for Unity's player loop and global services (frames, coroutines, Time, Input, Screen, Application, Debug, SceneManager), driven by the host through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host's handle on the engine: a fresh launch, scenes, frames and the mouse.
    public static partial class Host
    {
        /// <summary>
        /// Every frame advances game time by exactly this step, unlike Unity, where the frame time
        /// is measured and follows targetFrameRate.
        /// </summary>
        const float FrameTime = 1f / 60f;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static bool inFrame;
        static float accumulator;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Everything goes at once, without messages; then the services start as at launch.
        public static void Reset(string prefsPath)
        {
            Engine.objects.ForEach(g => { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); });
            Engine.objects.Clear(); Engine.comps.Clear(); Engine.doomed.Clear();
            scenes.Clear();
            pendingScene = null; SceneManager.active = "";
            inFrame = false; accumulator = 0f;
            Coroutines.Clear();
            Physics.HostReset();
            Input.HostReset();
            Time.HostReset();
            Screen.width = 1080; Screen.height = 1920;
            // These values are set whatever machine runs the host, unlike Unity, which reports the
            // real platform and editor state.
            Application.targetFrameRate = -1; Application.platform = RuntimePlatform.Android; Application.isEditor = false;
            PlayerPrefs.Open(prefsPath);
            DG.Tweening.DOTween.HostReset();
            IronSource.HostReset();
            iOSHapticFeedback.HostReset();
            UnityEngine.Purchasing.CodelessIAPStoreListener.HostReset();
        }

        // As Unity at quit: PlayerPrefs are saved.
        public static void Quit() => PlayerPrefs.Save();

        public static void SetMouse(bool held, Vector2 position) => Input.Feed(held, position);

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                Input.BeginFrame();
                Time.BeginFrame(FrameTime);
                Engine.RunStarts();
                accumulator += FrameTime * Time.timeScale;
                while (accumulator >= Time.fixedDeltaTime * 0.9999f)
                {
                    accumulator -= Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try { Engine.RunStarts(); Engine.Broadcast("FixedUpdate"); Physics.Step(Time.fixedDeltaTime); }
                    finally { Time.inFixed = false; }
                }
                Engine.RunStarts();
                Engine.Broadcast("Update");
                Coroutines.Tick();
                DG.Tweening.DOTween.HostUpdate(Time.deltaTime);
                Engine.Broadcast("LateUpdate");
                Engine.Flush();
                if (pendingScene != null) LoadNow();
            }
            finally { inFrame = false; }
        }

        // From game code the load happens at the end of the frame; from the host (outside a frame), at once.
        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' is not registered."); return; }
            pendingScene = name;
            if (!inFrame) LoadNow();
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in Engine.objects.ToArray())
                if (!g.destroyed && g.transform.parentT is null) Engine.Kill(g);
            Engine.Compact();
            SceneManager.active = name;
            scenes[name]();
        }
    }

    public class YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool done;
    }

    // Coroutines step once a frame after Update; the yielded value says when the next step runs.
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine is null) return null;
            if (!owner.Alive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started: '" + owner.name + "' is inactive.");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // Runs to the next yield; a yielded IEnumerator runs nested.
        static void Step(Coroutine co)
        {
            // An exception ends the coroutine and is rethrown to Start or to Frame, unlike Unity,
            // which logs it and keeps the frame loop running.
            try
            {
                while (co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    if (top.Current is IEnumerator e) { co.stack.Push(e); continue; }
                    co.wait = top.Current;
                    co.frame = Time.frameCount;
                    return;
                }
                co.done = true;
            }
            catch { co.done = true; throw; }
            finally { if (co.done) running.Remove(co); }
        }

        /// <summary>
        /// Any other yielded object, such as a WaitForSeconds, resumes on the next frame here,
        /// unlike Unity, which waits for the time or point that instruction names.
        /// </summary>
        static bool Ready(Coroutine co) => Time.frameCount > co.frame && co.wait switch
        {
            null => true,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => true,
        };

        internal static void Tick()
        {
            foreach (var co in running.ToArray())
                if (!co.done && (!co.owner.Alive || !co.owner.gameObject.activeInHierarchy)) Stop(co);
                else if (!co.done && Ready(co)) Step(co);
        }

        internal static void Stop(Coroutine co) { if (co is null) return; co.done = true; running.Remove(co); }
        internal static void StopAll(MonoBehaviour owner) => running.FindAll(c => ReferenceEquals(c.owner, owner)).ForEach(Stop);
        internal static void Clear() { running.ForEach(c => c.done = true); running.Clear(); }
    }

    public static class Time
    {
        internal static bool inFixed;
        static float dt;
        public static float time { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : dt * timeScale;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float frame) { frameCount++; dt = frame; time += frame * timeScale; }
        internal static void HostReset()
        {
            inFixed = false; dt = time = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    // Mouse button 0 only; Down and Up hold for the one frame that sees the change.
    public static class Input
    {
        static bool held, was, down, up;
        static Vector2 pos;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Buttons other than 0 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Feed(bool h, Vector2 p) { held = h; pos = p; }
        internal static void BeginFrame()
        {
            down = held && !was;
            up = !held && was;
            was = held;
            mousePosition = new Vector3(pos.x, pos.y, 0f);
        }
        internal static void HostReset() { held = was = down = up = false; pos = default; mousePosition = default; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get; set; }
        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        internal static string active = "";
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
    }
}
