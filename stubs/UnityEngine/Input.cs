// Stand-in for UnityEngine.Input: reads a keyboard, mouse, axis and button state that the host feeds.
// Our own entries (not Unity's): Input.SetKey(KeyCode, bool), Input.SetMouseButton(int, bool),
// Input.SetMousePosition(Vector3), Input.SetMouseScrollDelta(Vector2), Input.SetAxis(string, float),
// Input.SetButton(string, bool). A change fed before EngineLoop.Step shows in GetKeyDown/GetKeyUp,
// GetMouseButtonDown/Up, GetButtonDown/Up and anyKeyDown during that frame only; the held state stays until changed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == held.Contains(key)) return;
            if (pressed) { held.Add(key); down.Add(key); } else { held.Remove(key); up.Add(key); }
        }

        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void SetMouseScrollDelta(Vector2 delta) => mouseScrollDelta = delta;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed == buttonsHeld.Contains(buttonName)) return;
            if (pressed) { buttonsHeld.Add(buttonName); buttonsDown.Add(buttonName); } else { buttonsHeld.Remove(buttonName); buttonsUp.Add(buttonName); }
        }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void ResetState()
        {
            EndFrame(); held.Clear(); buttonsHeld.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        /// <summary>
        /// Fixed at true, with touch fixed at none, whatever the device, where Unity reports the
        /// real hardware.
        /// </summary>
        public static bool mousePresent => true;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static bool multiTouchEnabled { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// A name the enum does not parse gives false here, where Unity throws for an unknown key
        /// name; a digit name such as "1" parses as the enum's number, not Alpha1.
        /// </summary>
        public static bool GetKey(string name) => TryKey(name, out var k) && GetKey(k);
        public static bool GetKeyDown(string name) => TryKey(name, out var k) && GetKeyDown(k);
        public static bool GetKeyUp(string name) => TryKey(name, out var k) && GetKeyUp(k);
        static bool TryKey(string name, out KeyCode key) => System.Enum.TryParse(name.Replace(" ", ""), true, out key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static bool anyKey => held.Count > 0 || buttonsHeld.Count > 0;
        public static bool anyKeyDown => down.Count > 0 || buttonsDown.Count > 0;

        /// <summary>
        /// An axis never fed gives 0 here, where Unity throws for an axis not set up; the fed value
        /// is returned at once, with no smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Only the sign of the fed value: 0.3 gives 1 and -0.3 gives -1.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName) > 0 ? 1f : GetAxis(axisName) < 0 ? -1f : 0f;
        public static bool GetButton(string buttonName) => buttonsHeld.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);
        public static void ResetInputAxes() { EndFrame(); held.Clear(); buttonsHeld.Clear(); axes.Clear(); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
        JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }
}
