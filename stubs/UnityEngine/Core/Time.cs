// Stand-in for Unity's UnityEngine.Time: frame and fixed-step timing, advanced by Host.Step.
namespace UnityEngine
{
    /// <summary>
    /// Frame timing whose fields change only through internal writes; deltaTime always returns
    /// s_DeltaTime, unlike Unity, where it returns fixedDeltaTime inside FixedUpdate.
    /// </summary>
    public static class Time
    {
        internal static double s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void HostReset()
        {
            s_Time = 0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
        }
    }
}
