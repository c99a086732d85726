// Stand-in for the Unity engine (UnityEngine): Camera; nothing is rendered, it holds its settings.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
    }
}
