// Stand-in for the Unity engine (UnityEngine): Rigidbody, its enums and ForceMode.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate,
        Extrapolate
    }

    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous,
        ContinuousDynamic
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>
    /// Moved by plain integration each fixed step: gravity, forces, drag, velocity to position, angular
    /// velocity to rotation.
    /// </summary>
    public class Rigidbody : Component
    {
        /// <summary>
        /// The cap is fixed at Unity's default of 7 rad/s. This stub has no maxAngularVelocity for
        /// scripts to change it, as Unity does.
        /// </summary>
        const float MaxAngularVelocity = 7f;

        Vector3 linearVelocity;
        Vector3 spin;
        Vector3 force;
        Vector3 torque;
        bool sleeping;
        /// <summary>Inertia is mass times this (a squared radius); wheels widen it to their reach.</summary>
        internal float inertiaRadius2 = 1f;

        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// The value is only stored, since Integrate writes the transform directly each step; Unity
        /// uses it to smooth the drawn pose between physics steps.
        /// </summary>
        public RigidbodyInterpolation interpolation;
        /// <summary>
        /// It starts at zero, the transform's origin, until a script sets it; Unity computes it
        /// from the attached colliders.
        /// </summary>
        public Vector3 centerOfMass;

        /// <summary>Setting a non-zero velocity wakes the body.</summary>
        public Vector3 velocity
        {
            get { return linearVelocity; }
            set
            {
                linearVelocity = value;
                if (value != Vector3.zero)
                    sleeping = false;
            }
        }

        public Vector3 angularVelocity
        {
            get { return spin; }
            set
            {
                spin = value;
                if (value != Vector3.zero)
                    sleeping = false;
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        internal Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: this.force += force; break;
                case ForceMode.Acceleration: this.force += force * mass; break;
                case ForceMode.Impulse: linearVelocity += force / mass; break;
                case ForceMode.VelocityChange: linearVelocity += force; break;
            }
        }

        /// <summary>A force at a world point: it pushes the body and turns it about its centre of mass.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            Vector3 turn = Vector3.Cross(position - worldCenterOfMass, force);
            // With Acceleration, the turning part goes straight into the angular velocity, as with
            // VelocityChange; Unity spreads an acceleration over the step.
            if (mode == ForceMode.Force)
                torque += turn;
            else
                spin += turn / (mode == ForceMode.Impulse ? mass * inertiaRadius2 : inertiaRadius2);
        }

        /// <summary>Stops the body where it is until something moves it.</summary>
        public void Sleep()
        {
            linearVelocity = Vector3.zero;
            spin = Vector3.zero;
            sleeping = true;
        }

        internal bool Simulated { get { return !destroyed && !isKinematic && gameObject.activeInHierarchy; } }

        internal void Integrate(float dt)
        {
            if (sleeping || !Simulated)
            {
                force = torque = Vector3.zero;
                return;
            }
            if (useGravity)
                linearVelocity += Physics.gravity * dt;
            linearVelocity += force * (dt / mass);
            linearVelocity *= Mathf.Clamp01(1f - drag * dt);
            // Inertia is one scalar here (mass times inertiaRadius2, the same about every axis),
            // where Unity derives an inertia tensor from the colliders.
            spin += torque * (dt / (mass * inertiaRadius2));
            spin *= Mathf.Clamp01(1f - angularDrag * dt);
            if (spin.magnitude > MaxAngularVelocity)
                spin = spin.normalized * MaxAngularVelocity;
            force = torque = Vector3.zero;

            linearVelocity = Freeze(linearVelocity, RigidbodyConstraints.FreezePositionX);
            spin = Freeze(spin, RigidbodyConstraints.FreezeRotationX);

            transform.position += linearVelocity * dt;
            float angle = spin.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
            {
                Quaternion q = Quaternion.AngleAxis(angle, spin) * transform.rotation;
                float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                transform.rotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
            }
        }

        /// <summary>Zeroes the parts of v on the axes frozen by the three flags starting at firstAxis.</summary>
        Vector3 Freeze(Vector3 v, RigidbodyConstraints firstAxis)
        {
            int x = (int)firstAxis;
            if (((int)constraints & x) != 0) v.x = 0f;
            if (((int)constraints & (x << 1)) != 0) v.y = 0f;
            if (((int)constraints & (x << 2)) != 0) v.z = 0f;
            return v;
        }

        internal bool Frozen(int axis)
        {
            return ((int)constraints & ((int)RigidbodyConstraints.FreezePositionX << axis)) != 0;
        }

        /// <summary>Moves the body out of a surface along one axis and stops its motion into it.</summary>
        internal void PushOut(int axis, float amount)
        {
            Vector3 p = transform.position;
            if (axis == 0) p.x += amount; else if (axis == 1) p.y += amount; else p.z += amount;
            transform.position = p;
            float into = axis == 0 ? linearVelocity.x : axis == 1 ? linearVelocity.y : linearVelocity.z;
            if (into * amount < 0f)
            {
                if (axis == 0) linearVelocity.x = 0f; else if (axis == 1) linearVelocity.y = 0f; else linearVelocity.z = 0f;
            }
        }
    }
}
