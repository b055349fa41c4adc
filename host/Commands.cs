// The typed commands of the start: each line is one command, run against the engine stand-in and the game.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        const string Help = @"commands:
  press <object path>        click the Button on that object (path from a root object, e.g. Canvas/Menu/Start)
  action <name> [down|up]    feed a Rewired input action (down: held, up: released; no argument: one press)
  key <KeyCode> [down|up]    feed a keyboard key or mouse button (e.g. Space, Escape, Mouse0)
  mouse <x> <y>              move the mouse to that screen position
  step <seconds>             let that much game time pass
  scene                      print the loaded scene and its root objects
  quit                       end the program";

        /// <summary>Runs one command; false when the program should end.</summary>
        public static bool Run(string line, TextWriter output)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "help": output.WriteLine(Help); break;
                    case "quit": case "exit": return false;
                    case "step": EngineLoop.Run(Number(words, 1)); break;
                    case "press": Press(string.Join(" ", words.Skip(1))); EngineLoop.Step(Program.FrameTime); break;
                    case "action": Feed(words, (d) => Rewired.HostInput.SetButton(words[1], d)); break;
                    case "key": Feed(words, (d) => Input.SetKey(Enum.Parse<KeyCode>(words[1], true), d)); break;
                    case "mouse": Input.SetMousePosition(new Vector3(Number(words, 1), Number(words, 2))); EngineLoop.Step(Program.FrameTime); break;
                    case "scene": PrintScene(output); break;
                    default: output.WriteLine($"unknown command '{words[0]}'; type 'help'"); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
            {
                output.WriteLine("error: " + e.Message);
            }
            return !EngineLoop.QuitRequested;
        }

        static float Number(string[] words, int index) => float.Parse(words[index], CultureInfo.InvariantCulture);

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

        /// <summary>Finds an active object by its path from a root object of a loaded scene.</summary>
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects().Where(r => r.name == names[0]))
                {
                    var found = names.Length == 1 ? root.transform : root.transform.Find(string.Join("/", names.Skip(1)));
                    if (found != null) return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>Clicks the Button on the object at that path, as a player would.</summary>
        public static void Press(string path)
        {
            var button = Find(path)?.GetComponent<Button>();
            if (button == null) throw new ArgumentException($"no button at '{path}'");
            button.Press();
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
    }
}
