// Stand-in for UnityEngine.Time: the clock of the player loop, advanced by EngineLoop.Step frame by frame.
namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Follows the frame clock here, unlike Unity, which reads real elapsed time on every call.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float smoothDeltaTime => deltaTime;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static bool inFixedTimeStep { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float timeSinceLevelLoad => time - SceneManagement.SceneManager.levelLoadTime;

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
            inFixedTimeStep = false;
        }
    }
}
