// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase (engine stand-in, see README).
// Input is state the host sets: Set* methods below. "Down"/"Up" are true for the frame in which the
// host set them; EngineHost.Frame calls Input.EndFrame() at the end of each frame to clear them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        // Pressed/released state by name: keys are stored as "key:<KeyCode>", mouse buttons as "mouse:<n>".
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();
        private static readonly HashSet<string> up = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

        // ---- host API ----
        public static void SetKey(KeyCode key, bool pressed)
        {
            Set("key:" + key, pressed);
        }

        public static void SetButton(string buttonName, bool pressed)
        {
            Set("button:" + buttonName, pressed);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            Set("mouse:" + button, pressed);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        public static void SetTouches(params Touch[] current)
        {
            touchList = current == null ? new Touch[0] : (Touch[])current.Clone();
        }

        // Clears every input state (for tests).
        public static void ResetAll()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }

        // Called by EngineHost.Frame at the end of a frame: Down/Up last one frame.
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        private static void Set(string id, bool pressed)
        {
            if (pressed)
            {
                if (held.Add(id))
                {
                    down.Add(id);
                }
            }
            else if (held.Remove(id))
            {
                up.Add(id);
            }
        }

        // ---- Unity API ----
        public static bool GetKey(KeyCode key)
        {
            return held.Contains("key:" + key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains("key:" + key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains("key:" + key);
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains("button:" + buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains("button:" + buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return up.Contains("button:" + buttonName);
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains("mouse:" + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains("mouse:" + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up.Contains("mouse:" + button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }
    }
}
