// The "Game" scene's special enemies: the boss of the final wave.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The final wave's boss: a kind of zombie of its own whose prefab is the boss class.</summary>
        static StupidEnemy Boss() => Kind<ZombieBoss>("boss", 10, 1000f, 20f).LeveledPrefabs[0];
    }
}
