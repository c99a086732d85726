// Stand-in for the Unity engine (UnityEngine): WheelCollider, JointSpring, WheelFrictionCurve, WheelHit.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct WheelFrictionCurve
    {
        /// <summary>How much of the sideways sliding the wheel stops (0 to 1).</summary>
        public float stiffness;
    }

    public struct WheelHit
    {
        public Vector3 point;
        public Vector3 normal;
        /// <summary>The speed of the wheel's sideways sliding (m/s).</summary>
        public float sidewaysSlip;
    }

    /// <summary>
    /// Each fixed step a wheel looks straight down for the highest solid surface within its reach; when
    /// it has one it holds its body up like a damped spring, its motor torque pushes the body along the
    /// wheel's heading, its brake slows it and its grip stops sideways sliding.
    /// </summary>
    public class WheelCollider : Collider
    {
        // The strongest spring and damper (per second squared, per second) a body's grounded wheels
        // may add up to, so the plain integration stays stable at 0.02 s.
        const float MaxStiffness = 600f;
        const float MaxDamping = 25f;

        WheelHit hit;
        float compression;

        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public JointSpring suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
        public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1f };
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };
        public float forceAppPointDistance;
        public float mass = 20f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        /// <summary>Turns per minute, from the body's speed along the wheel's heading.</summary>
        public float rpm { get; private set; }

        public bool isGrounded { get; private set; }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = this.hit;
            return isGrounded;
        }

        internal Vector3 Origin { get { return transform.TransformPoint(center); } }

        internal override Bounds WorldBounds()
        {
            float r = radius * 2f;
            return new Bounds(Origin, new Vector3(r, r, r));
        }

        /// <summary>Finds the highest surface straight below within suspensionDistance + radius.</summary>
        internal void Probe(List<Collider> solids, List<Rigidbody> solidBodies, List<Bounds> solidBounds, Rigidbody body)
        {
            Vector3 origin = Origin;
            float reach = suspensionDistance + radius;
            float bestTop = float.MinValue;
            for (int i = 0; i < solids.Count; i++)
            {
                if ((object)body != null && ReferenceEquals(solidBodies[i], body))
                    continue;
                Bounds b = solidBounds[i];
                if (origin.x < b.min.x || origin.x > b.max.x || origin.z < b.min.z || origin.z > b.max.z)
                    continue;
                float top = b.max.y;
                if (top > origin.y + radius || top < origin.y - reach || top <= bestTop)
                    continue;
                bestTop = top;
            }
            isGrounded = bestTop > float.MinValue;
            hit = new WheelHit();
            if (isGrounded)
            {
                hit.point = new Vector3(origin.x, bestTop, origin.z);
                hit.normal = Vector3.up;
                compression = reach - (origin.y - bestTop);
            }
        }

        /// <summary>Pushes the body; groundedWheels is how many wheels of the body touch ground.</summary>
        internal void Drive(Rigidbody body, int groundedWheels, float dt)
        {
            if ((object)body == null)
            {
                rpm = 0f;
                return;
            }
            Vector3 origin = Origin;
            Vector3 heading = Quaternion.AngleAxis(steerAngle, transform.up) * transform.forward;
            heading = new Vector3(heading.x, 0f, heading.z).normalized;
            Vector3 side = Vector3.Cross(Vector3.up, heading);
            Vector3 pointVelocity = body.velocity + Vector3.Cross(body.angularVelocity, origin - body.worldCenterOfMass);
            float forwardSpeed = Vector3.Dot(pointVelocity, heading);
            rpm = forwardSpeed / (2f * Mathf.PI * radius) * 60f;
            if (!isGrounded)
                return;

            hit.sidewaysSlip = Vector3.Dot(pointVelocity, side);
            float share = body.mass / groundedWheels;
            float stiffness = Mathf.Min(suspensionSpring.spring / body.mass, MaxStiffness / groundedWheels);
            float damping = Mathf.Min(suspensionSpring.damper / body.mass, MaxDamping / groundedWheels);
            float lift = Mathf.Max(0f, (stiffness * compression - damping * pointVelocity.y) * body.mass);
            Vector3 push = Vector3.up * lift + heading * (motorTorque / radius);
            if (brakeTorque > 0f)
                push -= heading * (Mathf.Sign(forwardSpeed) * Mathf.Min(brakeTorque / radius, Mathf.Abs(forwardSpeed) * share / dt));
            push -= side * (hit.sidewaysSlip * share / dt * 0.5f * Mathf.Clamp01(sidewaysFriction.stiffness));
            body.AddForceAtPosition(push, origin);
        }
    }
}
