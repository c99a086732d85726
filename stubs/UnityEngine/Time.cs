// Stand-in for the Unity engine (UnityEngine): Time, set by EngineHost each frame and each fixed step.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the start; inside FixedUpdate, the time of that fixed step.</summary>
        public static float time { get; internal set; }

        /// <summary>The scaled frame time; inside FixedUpdate, fixedDeltaTime.</summary>
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get { return 0.02f; } }

        public static float timeScale { get; set; } = 1f;

        public static float unscaledDeltaTime { get; internal set; }
    }
}
