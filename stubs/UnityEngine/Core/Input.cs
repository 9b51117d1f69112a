// Stand-in for UnityEngine.Input (the Unity engine can't be had here): keys, mouse buttons, mouse position,
// axes and touches are state the host sets; a "down" lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool backButtonLeavesApp;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // The host's side: press a key (or mouse button) for the next frame, hold or release it, set an axis or touches.
        public static void Press(KeyCode key) { down.Add(key); held.Add(key); up.Add(key); pressedOnly.Add(key); }
        public static void Hold(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key)) down.Add(key);
            if (!isHeld && held.Remove(key)) up.Add(key);
        }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetTouches(params Touch[] current) { touches.Clear(); touches.AddRange(current); }

        static readonly HashSet<KeyCode> pressedOnly = new HashSet<KeyCode>();

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (KeyCode k in pressedOnly) held.Remove(k);
            pressedOnly.Clear();
        }

        internal static void Reset()
        {
            EndFrame(); held.Clear(); axes.Clear(); touches.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
