// Stand-in for the Unity engine (UnityEngine): Collision, what OnCollisionEnter/Exit receive.
namespace UnityEngine
{
    /// <summary>
    /// About the other side of a contact.
    /// </summary>
    public class Collision
    {
        /// <summary>The other side's velocity minus this side's, when the message was sent.</summary>
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
}
