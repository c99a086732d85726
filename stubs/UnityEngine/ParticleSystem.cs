// Stand-in for the Unity engine (UnityEngine): ParticleSystem; nothing is emitted, it holds its emission
// switch.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }
}
