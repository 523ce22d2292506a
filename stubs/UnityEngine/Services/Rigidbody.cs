// Stand-in for Unity's UnityEngine.Rigidbody, ForceMode and RigidbodyConstraints (engine stand-in, see
// README). The body keeps its values; AddForce changes the velocity by ForceMode; MovePosition and
// MoveRotation set the Transform. No simulation beyond that.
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

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [SerializeField] private bool m_DetectCollisions = true;
        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private bool m_Sleeping;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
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
            get { return m_IsKinematic; }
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
            m_Sleeping = false;
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        public void Sleep()
        {
            m_Sleeping = true;
        }

        public bool IsSleeping()
        {
            return m_Sleeping;
        }
    }
}
