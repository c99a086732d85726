// Stand-in for the Unity engine (UnityEngine): GUIText, legacy screen text; holds its text.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }
}
