// Stand-in for the Unity engine (UnityEngine): AudioClip, a sound asset with a name and a length in
// seconds (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
