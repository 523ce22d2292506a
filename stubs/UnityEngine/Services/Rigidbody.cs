// Stand-in for Unity's UnityEngine.Rigidbody, ForceMode, RigidbodyConstraints and MissingReferenceException (engine stand-in, see
// README). AddForce changes the velocity by ForceMode; MovePosition sets the Transform.
// Each fixed step a non-kinematic body gets gravity (when on) and drag, and moves by its velocity on
// the axes not frozen; moving down, it stops on top of the first solid collider below it and loses its
// downward speed; one whose lower end starts inside the collider below is lifted onto its top. No other
// collision response, no rotation. A destroyed body's isKinematic and MovePosition throw
// MissingReferenceException, as in Unity.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [SerializeField] private bool m_DetectCollisions = true;
        private Vector3 m_Velocity;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { Alive(); return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value)
                {
                    m_Constraints |= RigidbodyConstraints.FreezeRotation;
                }
                else
                {
                    m_Constraints &= ~RigidbodyConstraints.FreezeRotation;
                }
            }
        }

        public bool detectCollisions
        {
            get { return m_DetectCollisions; }
            set { m_DetectCollisions = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic)
            {
                return;
            }
            Vector3 change;
            switch (mode)
            {
                case ForceMode.Impulse:
                    change = force * (1f / m_Mass);
                    break;
                case ForceMode.VelocityChange:
                    change = force;
                    break;
                case ForceMode.Acceleration:
                    change = force * Time.fixedDeltaTime;
                    break;
                default:
                    change = force * (Time.fixedDeltaTime / m_Mass);
                    break;
            }
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0)
            {
                change.x = 0f;
            }
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0)
            {
                change.y = 0f;
            }
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0)
            {
                change.z = 0f;
            }
            m_Velocity = m_Velocity + change;
        }

        public void MovePosition(Vector3 position)
        {
            Alive();
            transform.position = position;
        }

        private void Alive()
        {
            if (m_Destroyed)
            {
                throw new MissingReferenceException("The object of type 'Rigidbody' has been destroyed but you are still trying to access it.");
            }
        }

        const float Gravity = -9.81f;
        // How far above its shapes a body looks for what is below it, so it finds what it rests on.
        const float Skin = 0.01f;

        // One fixed step of the bodies of the loaded, active objects.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.m_IsKinematic)
                {
                    continue;
                }
                Vector3 v = body.m_Velocity;
                if (body.m_UseGravity)
                {
                    v.y += Gravity * dt;
                }
                v = v * Math.Max(0f, 1f - body.m_Drag * dt);
                if ((body.m_Constraints & RigidbodyConstraints.FreezePositionX) != 0)
                {
                    v.x = 0f;
                }
                if ((body.m_Constraints & RigidbodyConstraints.FreezePositionY) != 0)
                {
                    v.y = 0f;
                }
                if ((body.m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0)
                {
                    v.z = 0f;
                }
                body.transform.position += new Vector3(v.x, 0f, v.z) * dt;
                float fall = -v.y * dt;
                if (fall > 0f && body.m_DetectCollisions && body.Below(ref fall))
                {
                    v.y = 0f;
                }
                body.transform.position += new Vector3(0f, -fall, 0f);
                body.m_Velocity = v;
            }
        }

        // Whether a solid collider of another body or of none lies within fall below this body's solid
        // colliders; fall becomes the distance to its top (less than 0 lifts a body sunk in it). A shape's
        // higher starts find the top of a collider its lowest start is inside, from which the lowest start rests on it.
        private bool Below(ref float fall)
        {
            float nearest = fall + Skin;
            bool hit = false;
            Collider[] others = Object.FindObjectsOfType<Collider>();
            foreach (Collider own in GetComponentsInChildren<Collider>())
            {
                if (!own.enabled || own.isTrigger || own.attachedRigidbody != this)
                {
                    continue;
                }
                // Spheres and capsules cast their end spheres, boxes their corners.
                Vector3 a, b;
                float r;
                Vector3[] starts = own.Core(out a, out b, out r) ? new[] { a, b } : own is BoxCollider ? ((BoxCollider)own).Corners() : new Vector3[0];
                float lowest = float.PositiveInfinity;
                Array.ForEach(starts, start => lowest = Math.Min(lowest, start.y));
                foreach (Vector3 start in starts)
                {
                    float above = start.y - lowest;
                    foreach (Collider other in others)
                    {
                        float t;
                        Vector3 n;
                        if (other.enabled && !other.isTrigger && other.attachedRigidbody != this && other.Cast(start + Vector3.up * Skin, Vector3.down, r, out t, out n) && t - above <= nearest)
                        {
                            nearest = t - above;
                            hit = true;
                        }
                    }
                }
            }
            if (hit)
            {
                // A body already resting there (to rounding) stays where it is.
                fall = Math.Abs(nearest - Skin) < 1e-4f ? 0f : nearest - Skin;
            }
            return hit;
        }

        // Bodies don't sleep here.
        public void Sleep()
        {
        }
    }
}
