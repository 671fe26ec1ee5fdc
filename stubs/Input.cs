// Stand-in for Unity: Input, fed by the player loop (keys pressed this frame or held, mouse position, buttons and scroll).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly bool[] s_abMouse = new bool[3];
        private static readonly bool[] s_abMouseUp = new bool[3];

        /// <summary>
        /// mousePosition and mouseScrollDelta have setters here so the player loop can move the
        /// pointer; Unity's Input offers them as read-only properties.
        /// </summary>
        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        public static Vector2 mouseScrollDelta { get; set; } = Vector2.zero;

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetMouseButtonUp(int button) => s_abMouseUp[button];

        // The player loop's side
        public static void PressKey(KeyCode key) { s_Held.Add(key); s_Down.Add(key); }
        public static void ReleaseKey(KeyCode key) { s_Held.Remove(key); }
        public static void SetMouseButton(int button, bool bDown)
        {
            if (s_abMouse[button] == bDown) return;
            s_abMouse[button] = bDown;
            if (!bDown) s_abMouseUp[button] = true;
        }
        internal static void EndFrame()
        {
            s_Down.Clear();
            for (int i = 0; i < 3; ++i) s_abMouseUp[i] = false;
            mouseScrollDelta = Vector2.zero;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    // Scenes are built in code: the start registers one builder a build index
    public static class SceneManager
    {
        private static readonly List<(string szName, System.Action build)> s_lScenes = new List<(string, System.Action)>();
        private static Scene s_Active;
        private static int s_nPending = -1;

        public static void RegisterScene(int nBuildIndex, string szName, System.Action build)
        {
            while (s_lScenes.Count <= nBuildIndex) s_lScenes.Add((null, null));
            s_lScenes[nBuildIndex] = (szName, build);
        }
        public static Scene GetActiveScene() => s_Active;

        // As in Unity, the scene changes at the end of the frame
        public static void LoadScene(int nBuildIndex) { s_nPending = nBuildIndex; }
        public static void LoadScene(string szName)
        {
            int n = s_lScenes.FindIndex(s => s.szName == szName);
            if (n < 0) { Debug.LogError("Scene '" + szName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            s_nPending = n;
        }
        public static void LoadSceneNow(int nBuildIndex) { s_nPending = nBuildIndex; LoadPending(); }

        internal static void LoadPending()
        {
            if (s_nPending < 0) return;
            int n = s_nPending;
            s_nPending = -1;
            Player.UnloadScene();
            // LoadScene(int) does not check the index, so an index with no registered scene throws
            // on this lookup, whereas Unity's LoadScene logs an error and loads nothing.
            s_Active = new Scene { name = s_lScenes[n].szName, buildIndex = n };
            using (Player.DeferAwake()) s_lScenes[n].build();
        }
    }
}
