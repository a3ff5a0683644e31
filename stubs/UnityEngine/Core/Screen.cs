// Stand-in for Unity's UnityEngine.Screen and SleepTimeout: only the sleep timeout setting is kept.
namespace UnityEngine
{
    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
