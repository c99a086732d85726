// Stand-in for the Unity engine (UnityEngine): PhysicMaterial, a surface asset colliders point at.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }
}
