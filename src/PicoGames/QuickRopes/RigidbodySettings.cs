/*
 * Serializable bundle of rigidbody values that Unity can store and show in the inspector. Its
 * attributes clamp the values entered there.
 */
using UnityEngine;

namespace PicoGames.QuickRopes
{
    [System.Serializable]
    public struct RigidbodySettings {
        /// <summary>
        /// Min keeps mass at or above 0.001 in the inspector, so it cannot be zero or negative.
        /// </summary>
        [Min(0.001f)]
        public float mass;
        [Min(0.0f)]
        public float drag;
        [Min(0.0f)]
        public float angularDrag;
        public bool useGravity;
        public bool isKinematic;
        public RigidbodyInterpolation interpolate;
        public CollisionDetectionMode collisionDetection;

        [UnityEngine.SerializeField]
        public RigidbodyConstraints constraints;            // Deprecated in later versions of Unity, no need to force type

        /// <summary>
        /// Range limits the inspector entry for solverCount to 6 through 100.
        /// </summary>
        [Range(6, 100)]
        public int solverCount;
    }
}
