// Stand-in for UnityEngine.Time (Unity engine): the player loop's clock. Scaled time follows
// timeScale; unscaled and real time do not. Inside FixedUpdate deltaTime is the fixed step.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float frameDelta, unscaledFrameDelta;
        static bool inFixedStep;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Moves only when a frame advances here; Unity's reads the real clock, so it also changes
        /// within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = PlayerLoop.FrameTime;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void ResetClock()
        {
            scale = 1f;
            time = unscaledTime = realtimeSinceStartup = fixedTime = 0f;
            frameDelta = unscaledFrameDelta = 0f;
            frameCount = 0;
            fixedDeltaTime = PlayerLoop.FrameTime;
            inFixedStep = false;
        }

        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledFrameDelta = unscaled;
            frameDelta = unscaled * scale;
            time += frameDelta;
            unscaledTime += unscaled;
            realtimeSinceStartup += unscaled;
        }

        internal static void BeginFixed() { inFixedStep = true; fixedTime += fixedDeltaTime; }
        internal static void EndFixed() { inFixedStep = false; }
    }
}
