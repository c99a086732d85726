// Stand-in for the Unity engine (UnityEngine): QualitySettings; plain data.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int masterTextureLimit;
    }
}
