// Stand-in for Unity's engine (not Unity's code): the clocks that the frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        private static float unscaledTime;
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        /// <summary>Real time as the frame loop counts it: the sum of the frames' lengths.</summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledTime += seconds;
            deltaTime = seconds;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = 0;
            frameCount = 0;
        }
    }
}
