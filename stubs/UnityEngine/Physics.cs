// Stand-in for the Unity engine (UnityEngine): Physics, the plain fixed step (no solver).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Wheels, then rigidbody integration, then contacts by world bounds. Overlaps start and end
    /// OnTriggerEnter/Exit or OnCollisionEnter/Exit on both sides; a moving body resting on a still
    /// collider is pushed out of it.
    /// </summary>
    public static class Physics
    {
        /// <summary>Bounds this close still count as touching, so a resting body stays in contact.</summary>
        const float ContactMargin = 0.01f;

        /// <summary>
        /// Replaces Unity's physics solver with a plain fixed step: Step gathers the usable
        /// colliders, runs the wheels against the solid ones, integrates every rigidbody, then
        /// finds contacts by overlap of world-space axis-aligned bounds, not by the colliders'
        /// shapes as Unity does. Contacts are keyed by an order-free pair of collider ids and kept
        /// from one step to the next, so comparing the old and new sets yields the Enter and Exit
        /// messages. Unlike Unity, no OnTriggerStay or OnCollisionStay is ever sent. A dynamic body
        /// overlapping a non-dynamic solid collider is pushed back out along a single axis.
        /// </summary>
        class Contact
        {
            public Collider a, b;
            public Rigidbody bodyA, bodyB;
            public bool trigger;
            public Vector3 velocityA, velocityB;
        }

        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly HashSet<int> ignoredLayers = new HashSet<int>();
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>The two colliders no longer touch each other (or again do, with ignore false).</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
                ignored.Add(Key(collider1, collider2));
            else
                ignored.Remove(Key(collider1, collider2));
        }

        /// <summary>No collider on one layer touches any on the other (or again does, with ignore
        /// false): the project's layer collision matrix.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
                ignoredLayers.Add(LayerKey(layer1, layer2));
            else
                ignoredLayers.Remove(LayerKey(layer1, layer2));
        }

        static int LayerKey(int a, int b)
        {
            return System.Math.Min(a, b) * 32 + System.Math.Max(a, b);
        }

        static long Key(Collider a, Collider b)
        {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        internal static void Step(float dt)
        {
            List<Collider> solids = new List<Collider>();
            List<Rigidbody> solidBodies = new List<Rigidbody>();
            List<Bounds> solidBounds = new List<Bounds>();
            List<WheelCollider> wheels = new List<WheelCollider>();
            foreach (Collider c in colliders.ToArray())
            {
                if (!c.Usable)
                    continue;
                if (c is WheelCollider wheel)
                    wheels.Add(wheel);
                else if (!c.isTrigger)
                {
                    solids.Add(c);
                    solidBodies.Add(c.attachedRigidbody);
                    solidBounds.Add(c.WorldBounds());
                }
            }

            StepWheels(wheels, solids, solidBodies, solidBounds, dt);

            foreach (Rigidbody body in bodies.ToArray())
                body.Integrate(dt);

            StepContacts();
        }

        static void StepWheels(List<WheelCollider> wheels, List<Collider> solids, List<Rigidbody> solidBodies, List<Bounds> solidBounds, float dt)
        {
            Rigidbody[] wheelBodies = new Rigidbody[wheels.Count];
            Dictionary<Rigidbody, int> grounded = new Dictionary<Rigidbody, int>(ReferenceEqualityComparer.Instance);
            Dictionary<Rigidbody, float> reach = new Dictionary<Rigidbody, float>(ReferenceEqualityComparer.Instance);
            for (int i = 0; i < wheels.Count; i++)
            {
                Rigidbody body = wheelBodies[i] = wheels[i].attachedRigidbody;
                wheels[i].Probe(solids, solidBodies, solidBounds, body);
                if ((object)body == null || !body.Simulated)
                    continue;
                grounded.TryGetValue(body, out int count);
                grounded[body] = wheels[i].isGrounded ? count + 1 : count;
                reach.TryGetValue(body, out float r2);
                reach[body] = Mathf.Max(r2, (wheels[i].Origin - body.worldCenterOfMass).sqrMagnitude);
            }
            foreach (KeyValuePair<Rigidbody, float> pair in reach)
                pair.Key.inertiaRadius2 = Mathf.Max(1f, pair.Value);
            for (int i = 0; i < wheels.Count; i++)
            {
                Rigidbody body = wheelBodies[i];
                bool simulated = (object)body != null && body.Simulated;
                wheels[i].Drive(simulated ? body : null, simulated ? grounded[body] : 0, dt);
            }
        }

        static void StepContacts()
        {
            List<Collider> all = new List<Collider>();
            List<Rigidbody> allBodies = new List<Rigidbody>();
            List<Bounds> allBounds = new List<Bounds>();
            foreach (Collider c in colliders.ToArray())
            {
                if (!c.Usable || c is WheelCollider)
                    continue;
                all.Add(c);
                allBodies.Add(c.attachedRigidbody);
                allBounds.Add(c.WorldBounds());
            }

            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < all.Count; i++)
            {
                if ((object)allBodies[i] == null)
                    continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Rigidbody bodyA = allBodies[i], bodyB = allBodies[j];
                    if (i == j || ((object)bodyB != null && j < i) || ReferenceEquals(bodyA, bodyB))
                        continue;
                    Collider a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(bodyA) && !Dynamic(bodyB))
                        continue;
                    long key = Key(a, b);
                    if (ignored.Contains(key) || ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer))
                        || !Touching(allBounds[i], allBounds[j]))
                        continue;
                    now[key] = new Contact
                    {
                        a = a, b = b, bodyA = bodyA, bodyB = bodyB, trigger = trigger,
                        velocityA = bodyA.velocity, velocityB = (object)bodyB == null ? Vector3.zero : bodyB.velocity
                    };
                }
            }

            foreach (Contact c in now.Values)
            {
                if (c.trigger)
                    continue;
                if (Dynamic(c.bodyA) && !Dynamic(c.bodyB))
                    PushOut(c.a, c.bodyA, c.b);
                else if (Dynamic(c.bodyB) && !Dynamic(c.bodyA))
                    PushOut(c.b, c.bodyB, c.a);
            }

            Dictionary<long, Contact> before = contacts;
            contacts = now;
            foreach (KeyValuePair<long, Contact> pair in before)
                if (!now.TryGetValue(pair.Key, out Contact c) || c.trigger != pair.Value.trigger)
                    Send(pair.Value, "Exit");
            foreach (KeyValuePair<long, Contact> pair in now)
                if (!before.TryGetValue(pair.Key, out Contact c) || c.trigger != pair.Value.trigger)
                    Send(pair.Value, "Enter");
        }

        static bool Dynamic(Rigidbody body)
        {
            return (object)body != null && !body.isKinematic;
        }

        static bool Touching(Bounds a, Bounds b)
        {
            Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            // Unlike Unity's shape tests, this is a box test with ContactMargin slack on each
            // axis: x ranges 0..1 and 1.005..2 still touch, since 1.005 <= 1 + 0.01.
            return aMin.x <= bMax.x + ContactMargin && bMin.x <= aMax.x + ContactMargin
                && aMin.y <= bMax.y + ContactMargin && bMin.y <= aMax.y + ContactMargin
                && aMin.z <= bMax.z + ContactMargin && bMin.z <= aMax.z + ContactMargin;
        }

        /// <summary>Moves the body out along the axis it went in least, and stops its motion into the surface.</summary>
        static void PushOut(Collider mover, Rigidbody body, Collider still)
        {
            // Unity separates along the contact normal of the real shapes; here the bounds axis
            // with the smallest overlap wins, axes frozen on the body are skipped, and nothing
            // moves if any axis has no overlap.
            Bounds a = mover.WorldBounds(), b = still.WorldBounds();
            int bestAxis = -1;
            float bestDepth = float.MaxValue, bestSign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float aMin = Axis(a.min, axis), aMax = Axis(a.max, axis), bMin = Axis(b.min, axis), bMax = Axis(b.max, axis);
                float depth = Mathf.Min(aMax, bMax) - Mathf.Max(aMin, bMin);
                if (depth <= 0f)
                    return;
                if (depth < bestDepth && !body.Frozen(axis))
                {
                    bestAxis = axis;
                    bestDepth = depth;
                    bestSign = Axis(a.center, axis) < Axis(b.center, axis) ? -1f : 1f;
                }
            }
            if (bestAxis >= 0)
                body.PushOut(bestAxis, bestSign * bestDepth);
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        /// <summary>Sends OnTrigger{phase} or OnCollision{phase} to both sides.</summary>
        static void Send(Contact c, string phase)
        {
            if (c.trigger)
            {
                Deliver(c.a, c.bodyA, "OnTrigger" + phase, c.b);
                Deliver(c.b, c.bodyB, "OnTrigger" + phase, c.a);
            }
            else
            {
                Deliver(c.a, c.bodyA, "OnCollision" + phase, new Collision { collider = c.b, rigidbody = c.bodyB, relativeVelocity = c.velocityB - c.velocityA });
                Deliver(c.b, c.bodyB, "OnCollision" + phase, new Collision { collider = c.a, rigidbody = c.bodyA, relativeVelocity = c.velocityA - c.velocityB });
            }
        }

        /// <summary>To the collider's object and, if another, its body's object, as Unity does.</summary>
        static void Deliver(Collider self, Rigidbody body, string message, object argument)
        {
            Deliver(self.gameObject, message, argument);
            if ((object)body != null && !ReferenceEquals(body.gameObject, self.gameObject))
                Deliver(body.gameObject, message, argument);
        }

        /// <summary>Scripts get these messages even while disabled, as in Unity, but not on inactive objects.</summary>
        static void Deliver(GameObject go, string message, object argument)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    Messages.Send(mb, message, argument);
        }
    }
}
