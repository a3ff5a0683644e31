// Stand-in for Unity's Rigidbody, ForceMode and RigidbodyConstraints (no solver): each fixed step
// (Physics.HostFixedStep) a non-kinematic body adds gravity and moves by its velocity; it never bounces
// off anything. Impulse and VelocityChange change velocity at once; Force and Acceleration by one fixed step.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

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
        FreezeAll = 126,
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;
        /// <summary>Local space; zero unless set.</summary>
        public Vector3 centerOfMass = Vector3.zero;

        [NonSerialized] private Vector3 m_Velocity;
        [NonSerialized] private Vector3 m_AngularVelocity;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        /// <summary>World space, radians per second.</summary>
        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>No effect on a kinematic body, as in Unity.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            float m = mass > 0f ? mass : 1f;
            // Every mode changes velocity at once here, so velocity read right after AddForce
            // already shows the change, while Unity applies added forces in its next physics step.
            // Example: mass 2, fixedDeltaTime 0.02, Force (10,0,0) adds (0.1,0,0).
            switch (mode)
            {
                case ForceMode.Force:
                    m_Velocity = m_Velocity + force * (Time.fixedDeltaTime / m);
                    break;
                case ForceMode.Acceleration:
                    m_Velocity = m_Velocity + force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    m_Velocity = m_Velocity + force / m;
                    break;
                case ForceMode.VelocityChange:
                    m_Velocity = m_Velocity + force;
                    break;
            }
        }

        private bool Frozen(RigidbodyConstraints axis)
        {
            return (constraints & axis) != 0;
        }

        // One fixed step: gravity, frozen axes, then move and turn the transform.
        internal void Step(float dt, Vector3 gravity)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                m_Velocity = m_Velocity + gravity * dt;
            }
            Vector3 v = m_Velocity;
            v.x = Frozen(RigidbodyConstraints.FreezePositionX) ? 0f : v.x;
            v.y = Frozen(RigidbodyConstraints.FreezePositionY) ? 0f : v.y;
            v.z = Frozen(RigidbodyConstraints.FreezePositionZ) ? 0f : v.z;
            m_Velocity = v;
            Vector3 w = m_AngularVelocity;
            w.x = Frozen(RigidbodyConstraints.FreezeRotationX) ? 0f : w.x;
            w.y = Frozen(RigidbodyConstraints.FreezeRotationY) ? 0f : w.y;
            w.z = Frozen(RigidbodyConstraints.FreezeRotationZ) ? 0f : w.z;
            m_AngularVelocity = w;

            if (v != Vector3.zero)
            {
                transform.position = transform.position + v * dt;
            }
            float speed = w.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w) * transform.rotation;
            }
        }
    }
}
