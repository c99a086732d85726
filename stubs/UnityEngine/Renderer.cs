// Stand-in for the Unity engine (UnityEngine): Renderer and the renderer kinds the scripts name. Nothing
// is drawn; they hold what the scripts set and read.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Bounds? fixedBounds;

        public bool enabled = true;
        public Material material;

        /// <summary>A unit box at the transform's position, scaled by its lossyScale, unless set.</summary>
        public Bounds bounds
        {
            get { return fixedBounds ?? new Bounds(transform.position, transform.lossyScale); }
            set { fixedBounds = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>How long the trail lasts, in seconds.</summary>
        public float time = 5f;
    }
}
