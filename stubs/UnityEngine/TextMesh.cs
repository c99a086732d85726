// Stand-in for the Unity engine (UnityEngine): TextMesh, 3D text; holds its text.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = string.Empty;
    }
}
