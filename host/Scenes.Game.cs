// The "Game" scene: the base and the map of a run.
using System;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.SaveX;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildGame()
        {
        }
    }
}
