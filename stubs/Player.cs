// Stand-in for Unity: the player loop (lifecycle calls, coroutines, end-of-frame destruction), Time, Screen, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        public const float FrameStep = 1f / 30f;
        internal static readonly List<Object> s_lDestroyQueue = new List<Object>();
        internal static readonly List<Coroutine> s_lCoroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Action>> s_lDelayed = new List<KeyValuePair<float, Action>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static int s_nDeferDepth = 0;
        private static readonly List<Component> s_lDeferred = new List<Component>();
        public static bool QuitRequested { get; set; }

        // Components added while awakening is deferred (scene builds, Instantiate) wake once all are in place
        public static IDisposable DeferAwake() { ++s_nDeferDepth; return new Deferral(); }
        private sealed class Deferral : IDisposable
        {
            public void Dispose()
            {
                if (--s_nDeferDepth > 0) return;
                List<Component> l = new List<Component>(s_lDeferred);
                s_lDeferred.Clear();
                foreach (Component c in l) Wake(c);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (s_nDeferDepth > 0) s_lDeferred.Add(c);
            else Wake(c);
        }

        private static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_bAwoken || c.m_bDestroyed) return;
            GameObject o = c.gameObject;
            if (!o.activeInHierarchy || !o.IsInScene) return;
            mb.m_bAwoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.m_bDestroyed) Send(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject o, bool bNowActive)
        {
            foreach (MonoBehaviour mb in o.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (bNowActive != mb.gameObject.activeInHierarchy) continue;
                if (bNowActive)
                {
                    if (!mb.m_bAwoken) { if (s_nDeferDepth > 0) s_lDeferred.Add(mb); else Wake(mb); }
                    else if (mb.enabled) Send(mb, "OnEnable");
                }
                else if (mb.m_bAwoken && mb.enabled)
                {
                    Send(mb, "OnDisable");
                    foreach (Coroutine co in s_lCoroutines) if (co.m_Owner == mb) co.m_bDone = true;
                }
            }
        }

        // Calls a message method (any visibility); an exception is logged and the frame goes on, as in Unity
        public static object Send(Object target, string szMethod, params object[] args)
        {
            Type t = target.GetType();
            if (!s_Methods.TryGetValue((t, szMethod), out MethodInfo m))
            {
                for (Type b = t; b != null && m == null; b = b.BaseType)
                    foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == szMethod && mi.GetParameters().Length == args.Length) { m = mi; break; }
                s_Methods[(t, szMethod)] = m;
            }
            if (m == null) return null;
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_lCoroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            try
            {
                if (!co.m_Routine.MoveNext()) { co.m_bDone = true; return; }
            }
            catch (Exception ex) { co.m_bDone = true; Debug.LogException(ex); return; }
            object w = co.m_Routine.Current;
            if (w is IEnumerator nested) w = co.m_Owner.StartCoroutine(nested);
            co.m_Wait = w;
            if (w is WaitForSeconds ws) co.m_fWaitUntil = Time.time + ws.m_fSeconds;
        }

        private static bool Waiting(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.time < co.m_fWaitUntil;
                case Coroutine c: return !c.m_bDone;
                default: return false;
            }
        }

        internal static void Delay(float fSeconds, Action a) => s_lDelayed.Add(new KeyValuePair<float, Action>(Time.time + fSeconds, a));

        private static bool Live(MonoBehaviour mb) => mb && mb.m_bAwoken && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.IsInScene;

        // One frame: Start, Update, coroutines, LateUpdate, then end-of-frame destruction and scene loads
        public static void Frame() => Frame(null);

        // The input step runs after the Start calls, where Unity's EventSystem dispatches pointer events
        public static void Frame(Action input)
        {
            Time.Advance();
            List<MonoBehaviour> l = new List<MonoBehaviour>();
            foreach (GameObject o in GameObject.s_lAll.ToArray())
                if (o && o.IsInScene) foreach (Component c in o.m_lComponents.ToArray()) if (c is MonoBehaviour mb) l.Add(mb);
            foreach (MonoBehaviour mb in l) if (Live(mb) && !mb.m_bStarted) { mb.m_bStarted = true; Send(mb, "Start"); }
            input?.Invoke();
            foreach (MonoBehaviour mb in l) if (Live(mb) && mb.m_bStarted) Send(mb, "Update");
            foreach (Coroutine co in s_lCoroutines.ToArray())
            {
                if (co.m_bDone) continue;
                if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.m_bDone = true; continue; }
                if (!Waiting(co)) Step(co);
            }
            s_lCoroutines.RemoveAll(co => co.m_bDone);
            foreach (MonoBehaviour mb in l) if (Live(mb) && mb.m_bStarted) Send(mb, "LateUpdate");
            foreach (KeyValuePair<float, Action> d in s_lDelayed.ToArray())
                if (d.Key <= Time.time) { s_lDelayed.Remove(d); d.Value(); }
            EndOfFrame();
            Input.EndFrame();
        }

        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; ++i) Frame(); }

        private static void EndOfFrame()
        {
            while (s_lDestroyQueue.Count > 0)
            {
                Object[] a = s_lDestroyQueue.ToArray();
                s_lDestroyQueue.Clear();
                foreach (Object o in a) DestroyNow(o);
            }
            GameObject.s_lAll.RemoveAll(o => o.m_bDestroyed);
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_bDestroyed) return;
            if (obj is GameObject o)
            {
                foreach (Transform child in o.transform.m_lChildren.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in o.m_lComponents.ToArray()) if (!(c is Transform)) DestroyNow(c);
                o.transform.m_Parent?.m_lChildren.Remove(o.transform);
                o.transform.m_Parent = null;
                o.transform.m_bDestroyed = true;
                o.m_bDestroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && mb.m_bAwoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.gameObject.m_lComponents.Remove(c);
                c.m_bDestroyed = true;
            }
            else obj.m_bDestroyed = true;
        }

        // Ends every object of the scene
        internal static void UnloadScene()
        {
            foreach (GameObject o in GameObject.s_lAll.ToArray())
                if (o && o.transform.parent == null) DestroyNow(o);
            GameObject.s_lAll.RemoveAll(o => o.m_bDestroyed);
            s_lCoroutines.RemoveAll(co => !co.m_Owner);
            s_lDestroyQueue.Clear();
        }

        // Marks a hierarchy as a prefab asset: kept out of the scene, woken only in its clones
        public static GameObject MakePrefab(GameObject o) { o.m_bPrefab = true; return o; }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one frame step of 1/30 s in this stub, unlike Unity, whose deltaTime follows
        /// the real time each frame took.
        /// </summary>
        public static float deltaTime => Player.FrameStep;
        /// <summary>
        /// Also fixed at 1/30 s here, unlike Unity, where the unscaled delta is the measured real
        /// time of the frame.
        /// </summary>
        public static float unscaledDeltaTime => Player.FrameStep;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance() { ++frameCount; time += deltaTime; unscaledTime += unscaledDeltaTime; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, which reports the size of the actual
        /// screen or window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static string dataPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => System.IO.Path.Combine(dataPath, "StreamingAssets");
        /// <summary>
        /// Always true here, unlike Unity, where it is false while the editor is not in play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static event Action<string, string, LogType> logMessageReceived;
        /// <summary>
        /// Only sets a flag that Frames checks, where Unity shuts the player down.
        /// </summary>
        public static void Quit() { Player.QuitRequested = true; }
        internal static void Log(string szMessage, string szStack, LogType type) => logMessageReceived?.Invoke(szMessage, szStack, type);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception ex) => Write(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace, LogType.Exception);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        private static void Write(object message, LogType type)
        {
            string sz = message?.ToString() ?? "Null";
            Console.Out.WriteLine((type == LogType.Log ? "" : type + ": ") + sz);
            // Passes an empty stack trace to logMessageReceived, where Unity passes the call
            // stack. For exceptions, the stack is folded into the message text instead.
            Application.Log(sz, "", type);
        }
    }
}
