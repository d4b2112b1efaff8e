// Stand-in for Unity's Time: scaled and unscaled frame time, advanced by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime, s_FixedDeltaTime = 0.02f, s_TimeScale = 1f;
        internal static bool inFixedStep;

        public static float deltaTime { get { return inFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

        internal static void BeginFrame(float dt)
        {
            s_DeltaTime = dt * s_TimeScale;
            time += s_DeltaTime;
            unscaledTime += dt;
            // Advances only per frame here; Unity's realtimeSinceStartup reads the real clock, so
            // it also moves within a frame.
            realtimeSinceStartup += dt;
            timeSinceLevelLoad += s_DeltaTime;
            frameCount++;
        }
    }
}
