// Stand-in for the engine's Time: a fixed frame of 1/60 s of real time, scaled by timeScale for game time.
namespace UnityEngine
{
    public static class Time
    {
        private const float Frame = 1f / 60f;
        internal static double s_time, s_realTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => Frame * timeScale;
        public static float smoothDeltaTime => deltaTime;
        public static float time => (float)s_time;
        public static float realtimeSinceStartup => (float)s_realTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            s_time += deltaTime;
            s_realTime += Frame;
        }

        internal static void Reset()
        {
            frameCount = 0;
            s_time = s_realTime = 0;
            timeScale = 1f;
        }
    }
}
