// Stand-in for the Unity engine (UnityEngine): Touch, one finger on the screen, and TouchPhase.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public float deltaTime;
        public TouchPhase phase;
    }
}
