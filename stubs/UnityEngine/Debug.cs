// Stand-in for the Unity engine (UnityEngine): Debug, the log.
namespace UnityEngine
{
    /// <summary>
    /// Each message goes to standard output and to Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Emit(message, LogType.Log);
        }

        public static void LogError(object message)
        {
            Application.Emit(message, LogType.Error);
        }

        /// <summary>Pauses the editor in Unity; nothing here.</summary>
        public static void Break()
        {
        }
    }
}
