// Stand-in for the Unity engine (UnityEngine): Texture, an image asset with no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
