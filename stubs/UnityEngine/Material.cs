// Stand-in for the Unity engine (UnityEngine): Material, an asset known by its name.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
