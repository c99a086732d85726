// Stand-in for the Unity engine (UnityEngine): Input, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys held and fingers on the screen are set between frames; GetKeyDown/GetKeyUp compare each
    /// frame with the one before.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedOnce = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static int wantedTouches;

        /// <summary>The device's tilt; the host sets it.</summary>
        public static Vector3 acceleration { get; set; }

        public static Touch[] touches { get; private set; } = new Touch[0];

        public static bool GetKey(KeyCode key)
        {
            return current.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return current.Contains(key) && !previous.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !current.Contains(key) && previous.Contains(key);
        }

        /// <summary>Holds the key down from the next frame on, or lets it go.</summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
                held.Add(key);
            else
                held.Remove(key);
        }

        /// <summary>Holds the key for the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            pressedOnce.Add(key);
        }

        /// <summary>Puts that many fingers on the screen from the next frame on.</summary>
        public static void SetTouchCount(int count)
        {
            wantedTouches = count;
        }

        internal static void NextFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
            current.UnionWith(pressedOnce);
            pressedOnce.Clear();

            Touch[] next = new Touch[wantedTouches];
            for (int i = 0; i < next.Length; i++)
            {
                next[i].fingerId = i;
                next[i].deltaTime = 0.02f;
                next[i].phase = i < touches.Length ? TouchPhase.Stationary : TouchPhase.Began;
            }
            touches = next;
        }
    }
}
