// Stand-in for the Unity engine (UnityEngine): LayerMask.NameToLayer over a fixed table of layers (Unity's
// built-in ones and the project's "Jeep").
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Jeep"
        };

        /// <summary>The layer's index, or -1 for a name not in the table.</summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : System.Array.IndexOf(names, layerName);
        }
    }
}
