// Stand-in for Unity's UnityEngine.Input and KeyCode (engine stand-in, see README).
// Input is state the host sets: Set* methods below. "Down"/"Up" are true for the frame in which the
// host set them, and the typed characters last that frame; EngineHost.Frame calls Input.EndFrame() at the end of each frame to clear them.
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

    public static class Input
    {
        // Pressed/released state by name: keys are stored as "key:<KeyCode>", buttons as "button:<name>".
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();
        private static readonly HashSet<string> up = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        // The characters typed on the keyboard this frame.
        public static string inputString { get; private set; } = "";
        // No touch screen: the host touches nothing.
        public static int touchCount { get { return 0; } }

        // ---- host API ----
        public static void SetKey(KeyCode key, bool pressed)
        {
            Set("key:" + key, pressed);
        }

        public static void SetButton(string buttonName, bool pressed)
        {
            Set("button:" + buttonName, pressed);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetInputString(string characters)
        {
            inputString = characters;
        }

        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        // Clears every input state (for tests).
        public static void ResetAll()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
            inputString = "";
        }

        // Called by EngineHost.Frame at the end of a frame: Down/Up last one frame.
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            inputString = "";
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

        // The host sets no mouse button: its clicks go through the event system or SetButton.
        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        // A virtual input's button held reads as its axis at 1, as the input manager's positive button does.
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) && value != 0f ? value : GetButton(axisName) ? 1f : 0f;
        }
    }
}
