// Stand-in for UnityEngine.Time (the Unity engine can't be had here): game time scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        static bool inFixed;
        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }

        internal static void Reset()
        {
            time = fixedTime = unscaledTime = unscaledDeltaTime = frameDelta = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixed = false;
        }

        internal static void BeginFrame(float realDelta)
        {
            frameCount++;
            unscaledDeltaTime = realDelta;
            unscaledTime += realDelta;
            // Unlike Unity, the scaled step has no maximumDeltaTime cap, so a long real frame goes
            // straight into deltaTime.
            frameDelta = realDelta * timeScale;
            time += frameDelta;
        }

        internal static void BeginFixed() { inFixed = true; fixedTime += fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; }
    }
}
