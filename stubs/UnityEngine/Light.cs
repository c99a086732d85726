// Stand-in for the Unity engine (UnityEngine): Light and LightShadows; plain data.
namespace UnityEngine
{
    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.Soft;
    }
}
