// Stand-in for the Unity engine (UnityEngine): Terrain, the settings Persistent.setLowQuality changes,
// starting from Unity's defaults.
namespace UnityEngine
{
    /// <summary>
    /// The values are only stored; unlike Unity's, changing them alters no rendering.
    /// </summary>
    public class Terrain : Behaviour
    {
        public enum MaterialType
        {
            BuiltInStandard,
            BuiltInLegacyDiffuse,
            BuiltInLegacySpecular,
            Custom
        }

        public float heightmapPixelError = 5f;
        public int treeMaximumFullLODCount = 50;
        public float treeLODBiasMultiplier = 1f;
        public float basemapDistance = 1000f;
        public float treeBillboardDistance = 50f;
        public float treeCrossFadeLength = 5f;
        public float detailObjectDistance = 80f;
        public float detailObjectDensity = 1f;
        public MaterialType materialType = MaterialType.BuiltInStandard;
        public Material materialTemplate;
    }
}
