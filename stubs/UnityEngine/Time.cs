// Stand-in for the Unity engine (UnityEngine): Time. Game time advances by a fixed 1/30 s per frame step;
// realtimeSinceStartup is the real clock. Plain replacement, not the engine.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();

        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
        }
    }
}
