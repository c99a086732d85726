// Stand-in for the Unity engine (UnityEngine): Screen and SleepTimeout; plain data.
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }
}
