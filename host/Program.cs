// The start: the short console program that plays the engine's part. It registers the scene builders, loads the
// game's first scene (the intro movies, which go on to the menu), steps the player loop and reads typed commands from
// standard input (see Commands.cs); the game's log goes to standard error.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 60f;

        public static int Main(string[] args)
        {
            Scenes.DailyInfoProvider = DailyServer.Start(0);
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.Intro);
            EngineLoop.Step(FrameTime);
            Console.WriteLine("ready; type 'help' for the commands");
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line, Console.Out)) break;
            }
            Application.Quit(); // the end of the input closes the game as its window would
            return 0;
        }
    }
}
