// Stand-in for the Unity engine API (Input, KeyCode): plain C#, no renderer, physics or window system.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Per-frame keyboard and mouse state fed by EngineLoop (B23).</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        internal static HashSet<int> mouseHeld = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        internal static HashSet<int> pendingMouseDown = new HashSet<int>(), pendingMouseUp = new HashSet<int>();
        /// <summary>
        /// An axis not fed this frame reads 0 in GetAxis here, while Unity throws an
        /// ArgumentException for an axis not set up in the Input Manager.
        /// </summary>
        internal static Dictionary<string, float> axes = new Dictionary<string, float>(), pendingAxes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(string name) { return down.Contains(KeyByName(name)); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }
        public static Vector3 mousePosition { get { return EngineLoop.mousePosition; } }

        /// <summary>This frame's value of "Mouse X", "Mouse Y" or "Mouse ScrollWheel" (0 when not fed).</summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        /// <summary>"k", "5", "f1", "space"...: the engine's key names.</summary>
        static KeyCode KeyByName(string name)
        {
            KeyCode k;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            // Only enum member names parse in this stub, so Unity key names such as "up" or "[1]"
            // throw here although Unity accepts them.
            if (Enum.TryParse(name.Replace(" ", ""), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void BeginFrame()
        {
            Swap(down, pendingDown); Swap(up, pendingUp);
            held.UnionWith(down); held.ExceptWith(up);
            Swap(mouseDown, pendingMouseDown); Swap(mouseUp, pendingMouseUp);
            mouseHeld.UnionWith(mouseDown); mouseHeld.ExceptWith(mouseUp);
            var a = axes; axes = pendingAxes; pendingAxes = a;
        }

        static void Swap<T>(HashSet<T> now, HashSet<T> pending) { now.Clear(); now.UnionWith(pending); pending.Clear(); }

        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown.Clear(); mouseUp.Clear(); axes.Clear(); }

        internal static void Clear()
        {
            foreach (var s in new[] { held, down, up, pendingDown, pendingUp }) s.Clear();
            foreach (var s in new[] { mouseHeld, mouseDown, mouseUp, pendingMouseDown, pendingMouseUp }) s.Clear();
            axes.Clear(); pendingAxes.Clear();
        }
    }

    /// <summary>Key codes with the engine's names and numbers.</summary>
    public enum KeyCode
    {
        /// <summary>
        /// Only some of Unity's KeyCode members are declared.
        /// </summary>
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Plus = 43, Minus = 45,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }
}
