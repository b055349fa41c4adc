// The typed commands of the start: each line is one command, run against the engine stand-in and the game.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        const string Help = @"commands (a path runs from a root object, e.g. Canvas/Menu/Start; Name#2 is the second of same-named siblings):
  press <path>               click the Button, or flip the Toggle, on that object
  hover <path>               point at that object (the pointer leaves what it pointed at before)
  click <path> [right]       click at that object's place on screen with the left (or right) mouse button
  type <path> = <text>       type the text into the input field on that object and end the edit
  choose <path> <n>          choose the n-th option (from 0) of the dropdown on that object
  action <name> [down|up|<v>] feed an input action from the keyboard (down: held, up: released, a number: the axis's value,
                             e.g. action UIVertical -1 pans the view down until action UIVertical 0; no argument: one press)
  pad <name> [down|up|<v>]   the same from a pad, which becomes the device in use (the keyboard and mouse do with their commands)
  key <KeyCode> [down|up]    feed a keyboard key or mouse button (e.g. Space, Escape, Mouse0)
  mouse <x> <y>              move the mouse to that screen position
  wheel <notches>            turn the mouse wheel (positive: away from the player, negative: toward)
  step <seconds>             let that much game time pass
  scene                      print the loaded scene and its root objects
  show [path]                print what the screen shows under that object (or every root): active children, texts,
                             toggles, sliders, bars, input fields, interactable buttons, images not drawn, a camera's zoom
  quit                       end the program as the engine quits (the game saves on quit)";

        /// <summary>Runs one command; false when the program should end.</summary>
        public static bool Run(string line, TextWriter output)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            var rest = string.Join(" ", words.Skip(1));
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "help": output.WriteLine(Help); break;
                    case "quit": case "exit": Application.Quit(); return false;
                    case "step": EngineLoop.Run(Number(words, 1)); break;
                    case "press": Press(rest); EngineLoop.Step(Program.FrameTime); break;
                    case "hover": Hover(rest); break;
                    case "click": Click(words); break;
                    case "type": TypeInto(rest); break;
                    case "choose": Choose(words); break;
                    case "action": Action(words, Rewired.ControllerType.Keyboard); break;
                    case "pad": Action(words, Rewired.ControllerType.Joystick); break;
                    case "key": Key(words); break;
                    case "mouse": Device(Rewired.ControllerType.Mouse); Input.SetMousePosition(new Vector3(Number(words, 1), Number(words, 2))); EngineLoop.Step(Program.FrameTime); break;
                    case "wheel": Device(Rewired.ControllerType.Mouse); Input.SetMouseScrollDelta(new Vector2(0f, Number(words, 1))); EngineLoop.Step(Program.FrameTime); break;
                    case "scene": PrintScene(output); break;
                    case "show": Show(rest, output); break;
                    default: output.WriteLine($"unknown command '{words[0]}'; type 'help'"); break;
                }
                PointAgain();
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
            {
                output.WriteLine("error: " + e.Message);
            }
            return !EngineLoop.QuitRequested;
        }

        static float Number(string[] words, int index) => float.Parse(words[index], CultureInfo.InvariantCulture);

        /// <summary>Makes the mouse, the keyboard or a pad the device in use, as the player's last input does.</summary>
        static void Device(Rewired.ControllerType type) => Rewired.HostInput.SetLastActiveController(type);

        static void Feed(string[] words, Action<bool> set)
        {
            if (words.Length < 2) throw new ArgumentException("name what to feed");
            var mode = words.Length > 2 ? words[2].ToLowerInvariant() : "press";
            set(mode != "up");
            EngineLoop.Step(Program.FrameTime);
            if (mode == "press")
            {
                set(false);
                EngineLoop.Step(Program.FrameTime);
            }
        }

        /// <summary>A key, or a mouse button (Mouse0, Mouse1...), of the keyboard or the mouse in use.</summary>
        static void Key(string[] words)
        {
            if (words.Length < 2) throw new ArgumentException("name the key");
            var key = Enum.Parse<KeyCode>(words[1], true);
            Device(key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? Rewired.ControllerType.Mouse : Rewired.ControllerType.Keyboard);
            Feed(words, (d) => Input.SetKey(key, d));
        }

        /// <summary>An input action from the keyboard or a pad, which becomes the device in use: a button (pressed, held
        /// or released) or an axis value. It is fed as the Rewired action and as the engine's button or axis of that name.</summary>
        static void Action(string[] words, Rewired.ControllerType device)
        {
            Device(device);
            if (words.Length > 2 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                Rewired.HostInput.SetAxis(words[1], value);
                Input.SetAxis(words[1], value);
                EngineLoop.Step(Program.FrameTime);
                return;
            }
            Feed(words, (d) => { Rewired.HostInput.SetButton(words[1], d); Input.SetButton(words[1], d); });
        }

        /// <summary>Finds an object by its path from a root object of a loaded scene; "Name#n" is the n-th of the
        /// same-named objects at that step.</summary>
        public static GameObject Find(string path)
        {
            var found = Enumerable.Range(0, SceneManager.sceneCount)
                .SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects()).Select(r => r.transform);
            Transform match = null;
            foreach (var step in path.Split('/'))
            {
                var at = step.LastIndexOf('#');
                int n = 1;
                var name = at > 0 && int.TryParse(step.Substring(at + 1), out n) && n > 0 ? step.Substring(0, at) : step;
                match = found.Where(t => t.name == name).Skip(Math.Max(n, 1) - 1).FirstOrDefault();
                if (match == null) return null;
                found = Enumerable.Range(0, match.childCount).Select(match.GetChild).ToList();
            }
            return match.gameObject;
        }

        static GameObject Require(string path) => Find(path) ?? throw new ArgumentException($"nothing at '{path}'");

        /// <summary>Clicks the Button, or flips the Toggle, on the object at that path, as a player would.</summary>
        public static void Press(string path)
        {
            var target = Find(path);
            if (target != null && !Reachable(target)) throw new ArgumentException($"'{path}' is hidden: a player can't reach it");
            var button = target?.GetComponent<Button>();
            var toggle = target?.GetComponent<Toggle>();
            if (button == null && toggle == null) throw new ArgumentException($"no button or toggle at '{path}'");
            // As the engine's event system delivers a click: an exception thrown by its handler is logged, and play goes on.
            try { if (button != null) button.Press(); else toggle.Press(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Whether a player can reach the object: it is active, on no panel that isn't shown (a canvas group faded
        /// out, or set to take no interaction or no pointer), as far as a group that ignores its parents.</summary>
        static bool Reachable(GameObject target)
        {
            if (!target.activeInHierarchy) return false;
            for (var t = target.transform; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (group.alpha <= 0f || !group.interactable || !group.blocksRaycasts) return false;
                    if (group.ignoreParentGroups) return true;
                }
            return true;
        }

        static GameObject hovered;
        static bool covered;

        /// <summary>Points at the object: the mouse moves to its place on screen, the object pointed at before gets
        /// pointer exit and this one (and its parents) pointer enter, as the event system's input module sends them
        /// (the stand-in's layout is inert, so the pointer is sent to the object itself rather than found by its place).</summary>
        static void Hover(string path)
        {
            var target = Require(path);
            Device(Rewired.ControllerType.Mouse);
            Input.SetMousePosition(ScreenPlace(target));
            var data = Pointer(PointerEventData.InputButton.Left);
            var keep = target.GetComponentsInParent<Transform>(true).Select(t => t.gameObject).ToList();
            for (var t = hovered != null ? hovered.transform : null; t != null; t = t.parent)
                if (!keep.Contains(t.gameObject)) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            var before = hovered != null ? hovered.GetComponentsInParent<Transform>(true).Select(t => t.gameObject).ToList() : new System.Collections.Generic.List<GameObject>();
            for (var t = target.transform; t != null; t = t.parent)
                if (!before.Contains(t.gameObject)) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            hovered = target;
            covered = false;
            EngineLoop.Step(Program.FrameTime);
        }

        /// <summary>As the input module raycasts each frame: while a panel shown over the object pointed at takes the pointer
        /// (the raycast at the mouse hits a graphic outside the object, such as a prompt's dimmer), the object gets pointer
        /// exit; once nothing covers it, pointer enter again.</summary>
        static void PointAgain()
        {
            if (hovered == null || EventSystem.current == null) return;
            var hits = new System.Collections.Generic.List<RaycastResult>();
            EventSystem.current.RaycastAll(Pointer(PointerEventData.InputButton.Left), hits);
            bool now = hits.Count > 0 && !hits[0].gameObject.transform.IsChildOf(hovered.transform);
            if (now == covered) return;
            covered = now;
            var data = Pointer(PointerEventData.InputButton.Left);
            for (var t = hovered.transform; t != null; t = t.parent)
                if (covered) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                else ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            EngineLoop.Step(Program.FrameTime);
        }

        /// <summary>Clicks at the object's place on screen: on a world object the mouse button goes down and up there
        /// (the game reads the mouse); on a UI object it sends pointer down, up and click to it, as the input module does.</summary>
        static void Click(string[] words)
        {
            bool right = words.Length > 2 && words[words.Length - 1].ToLowerInvariant() == "right";
            bool left = words.Length > 2 && words[words.Length - 1].ToLowerInvariant() == "left";
            var target = Require(string.Join(" ", words.Skip(1).Take(words.Length - (right || left ? 2 : 1))));
            var place = ScreenPlace(target);
            bool ui = target.GetComponentInParent<Canvas>() != null;
            if (!ui && (place.x < 0 || place.y < 0 || place.x > Screen.width || place.y > Screen.height))
                throw new ArgumentException($"'{target.name}' is off the screen, at ({place.x:0}, {place.y:0}): pan the view to it first");
            Device(Rewired.ControllerType.Mouse);
            Input.SetMousePosition(place);
            EngineLoop.Step(Program.FrameTime);
            if (ui)
            {
                var data = Pointer(right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left);
                var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
                EngineLoop.Step(Program.FrameTime);
                return;
            }
            Input.SetMouseButton(right ? 1 : 0, true);
            EngineLoop.Step(Program.FrameTime);
            Input.SetMouseButton(right ? 1 : 0, false);
            EngineLoop.Step(Program.FrameTime);
        }

        static PointerEventData Pointer(PointerEventData.InputButton button) =>
            new PointerEventData(EventSystem.current) { button = button, position = Input.mousePosition };

        /// <summary>Where the object shows on screen: a UI object through its canvas (an overlay canvas maps its world
        /// units to pixels), a world object through the main camera.</summary>
        static Vector3 ScreenPlace(GameObject target)
        {
            var canvas = target.GetComponentInParent<Canvas>();
            var camera = canvas == null ? Camera.main : canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            var place = camera != null ? camera.WorldToScreenPoint(target.transform.position) : target.transform.position;
            return new Vector3(place.x, place.y, 0f);
        }

        /// <summary>Types into the input field: it takes the focus, its text is replaced by what is typed, and the edit ends (enter).</summary>
        static void TypeInto(string rest)
        {
            var at = rest.IndexOf(" = ", StringComparison.Ordinal);
            if (at < 0) throw new ArgumentException("type <path> = <text>");
            var field = Require(rest.Substring(0, at)).GetComponent<TMPro.TMP_InputField>() ?? throw new ArgumentException("no input field there");
            field.ActivateInputField();
            if (!field.isFocused) throw new ArgumentException("the input field can't be used now");
            field.text = "";
            field.Append(rest.Substring(at + 3));
            EngineLoop.Step(Program.FrameTime);
            field.OnSubmit(new BaseEventData(EventSystem.current));
            EngineLoop.Step(Program.FrameTime);
        }

        static void Choose(string[] words)
        {
            var dropdown = Require(string.Join(" ", words.Skip(1).Take(words.Length - 2))).GetComponent<TMPro.TMP_Dropdown>() ?? throw new ArgumentException("no dropdown there");
            int index = (int)Number(words, words.Length - 1);
            if (!dropdown.IsInteractable() || index < 0 || index >= dropdown.options.Count) throw new ArgumentException("no such option to choose");
            dropdown.Choose(index);
            EngineLoop.Step(Program.FrameTime);
        }

        static void PrintScene(TextWriter output)
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                var scene = SceneManager.GetSceneAt(i);
                output.WriteLine($"scene '{scene.name}':");
                foreach (var root in scene.GetRootGameObjects()) output.WriteLine("  " + root.name + (root.activeSelf ? "" : " (inactive)"));
            }
        }

        /// <summary>Prints the active objects under the path (or under every root), one a line, with what each shows; a
        /// panel faded out (its canvas group's alpha at 0) is marked hidden and its children left out.</summary>
        static void Show(string path, TextWriter output)
        {
            var roots = path.Length > 0 ? new[] { Require(path) } :
                Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects()).ToArray();
            foreach (var root in roots) Show(root.transform, 0, output);
        }

        static void Show(Transform t, int depth, TextWriter output)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var shown = t.name;
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0f)
            {
                output.WriteLine(new string(' ', 2 * depth) + shown + " (hidden)");
                return;
            }
            var text = t.GetComponent<TMPro.TMP_Text>()?.text ?? t.GetComponent<Text>()?.text;
            if (!string.IsNullOrEmpty(text)) shown += $" \"{text}\"";
            var field = t.GetComponent<TMPro.TMP_InputField>();
            if (field != null) shown += $" [field \"{field.text}\"]";
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) shown += toggle.isOn ? " [on]" : " [off]";
            var slider = t.GetComponent<Slider>();
            if (slider != null) shown += $" [{slider.value.ToString(CultureInfo.InvariantCulture)} of {slider.minValue.ToString(CultureInfo.InvariantCulture)}..{slider.maxValue.ToString(CultureInfo.InvariantCulture)}]";
            var image = t.GetComponent<Image>();
            if (image != null && !image.enabled) shown += " (not drawn)";
            // A bar: a filled image, or one whose fill the game moved (its image is a filled one in the engine's scene).
            else if (image != null && (image.type == Image.Type.Filled || image.fillAmount < 1f)) shown += $" [bar {image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)}]";
            // Or one the game stretches on its width alone (a weapon's stat bars).
            else if (image != null && t.localScale.x != 1f && t.localScale.y == 1f) shown += $" [bar {t.localScale.x.ToString("0.##", CultureInfo.InvariantCulture)}]";
            var camera = t.GetComponent<Camera>();
            if (camera != null) shown += $" [zoom {camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture)}]";
            var dropdown = t.GetComponent<TMPro.TMP_Dropdown>();
            if (dropdown != null && dropdown.value < dropdown.options.Count) shown += $" [choice {dropdown.value}: {dropdown.options[dropdown.value].text}]";
            var button = t.GetComponent<Button>();
            if (button != null && button.IsInteractable()) shown += " [button]";
            output.WriteLine(new string(' ', 2 * depth) + shown);
            for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, output);
        }
    }
}
