// The Rewired stand-in's one entry of its own (Rewired has none like it): the host feeds action values
// and the last active controller here. Down/Up flags last exactly one frame: a hidden DontDestroyOnLoad
// object clears them in its LateUpdate, and is made again when it has been destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class HostInput
    {
        internal sealed class ActionState
        {
            public float value;
            public bool down, up;
            public bool Pressed => value > 0f || down;
        }

        static readonly Dictionary<string, ActionState> actions = new Dictionary<string, ActionState>();
        static readonly ActionState none = new ActionState();
        internal static readonly Keyboard keyboard = new Keyboard();
        static readonly Mouse mouse = new Mouse();
        static Joystick joystick;
        internal static Controller lastActive;
        static FrameEnd frameEnd;

        /// <summary>Presses (true) or releases (false) the button of the named action.</summary>
        public static void SetButton(string action, bool down) => SetAxis(action, down ? 1f : 0f);

        /// <summary>Sets the named action's axis; a positive value holds its button.</summary>
        public static void SetAxis(string action, float value)
        {
            if (!actions.TryGetValue(action, out var s)) actions[action] = s = new ActionState();
            bool was = s.value > 0f, now = value > 0f;
            if (now && !was) s.down = true;
            if (was && !now) s.up = true;
            s.value = value;
            EnsureFrameEnd();
        }

        /// <summary>Makes a controller of that type the last active one (a joystick is connected when first needed).</summary>
        public static void SetLastActiveController(ControllerType type)
        {
            switch (type)
            {
                case ControllerType.Keyboard: lastActive = keyboard; break;
                case ControllerType.Mouse: lastActive = mouse; break;
                case ControllerType.Joystick: lastActive = joystick ??= new Joystick(0); break;
                default: lastActive = null; break;
            }
        }

        /// <summary>Releases every action and forgets the last active controller.</summary>
        public static void Reset()
        {
            actions.Clear();
            lastActive = null;
        }

        internal static ActionState State(string action)
        {
            if (action == null || !actions.TryGetValue(action, out var s)) return none;
            if ((s.down || s.up) && frameEnd == null) EnsureFrameEnd();
            return s;
        }

        internal static bool AnyDown()
        {
            foreach (var s in actions.Values) if (s.down) return true;
            return false;
        }

        static void EnsureFrameEnd()
        {
            if (frameEnd != null) return;
            var go = new GameObject("Rewired Input Manager") { hideFlags = HideFlags.HideAndDontSave };
            Object.DontDestroyOnLoad(go);
            frameEnd = go.AddComponent<FrameEnd>();
        }

        internal static void EndFrame()
        {
            foreach (var s in actions.Values) s.down = s.up = false;
        }

        sealed class FrameEnd : MonoBehaviour
        {
            void LateUpdate() => EndFrame();
        }
    }
}
