// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider and SphereCollider.
namespace UnityEngine
{
    /// <summary>
    /// Shapes are tested by their world-space axis-aligned bounds.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        /// <summary>The world-space box around the shape.</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        /// <summary>The nearest Rigidbody on this object or above it.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parentTransform)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if ((object)body != null)
                        return body;
                }
                return null;
            }
        }

        internal bool Usable { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        /// <summary>
        /// Bounds come from the shape even when the collider is disabled or its object inactive;
        /// Unity then reports an empty box.
        /// </summary>
        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        /// <summary>The bounds of a local box (centre, size) carried into world space.</summary>
        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
                max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return BoxBounds(center, size);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }
}
