/*
 * Polls the keyboard once per Update call and turns held keys into a camera velocity for the
 * shared input handler. A/D, W/S and Q/E (or the arrow keys for the first two pairs) each add a
 * unit axis vector. The sum is scaled by the move speed, and by the Shift factor when Shift is
 * held. The result goes to MoveCamera only when it is non-zero.
 */
namespace LE_LevelEditor.LEInput
{
    using UnityEngine;

    /// <summary>
    /// Handles keyboard input for things like moving the camera around
    /// </summary>
    public class LE_InputDeviceKeyboard : LE_InputDeviceBase
    {
        /// <summary>
        /// The camera move speed
        /// </summary>
        private const float MOVE_SPEED = 6f;

        /// <summary>
        /// The speed factor for the camera movement when holding down Shift
        /// </summary>
        private const float MOVE_SPEED_SHIFT_FACTOR = 5f;

        public LE_InputDeviceKeyboard(LE_IInputHandler p_inputHandler)
            : base(p_inputHandler)
        {
        }

        public override void Update()
        {
            // Opposite keys cancel: holding A and D together leaves x at zero.
            Vector3 vel = Vector3.zero;
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                vel += Vector3.left;
            }
            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                vel += Vector3.right;
            }
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                vel += Vector3.back;
            }
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                vel += Vector3.forward;
            }

            if (Input.GetKey(KeyCode.Q))
            {
                vel += Vector3.down;
            }
            if (Input.GetKey(KeyCode.E))
            {
                vel += Vector3.up;
            }

            // The sum is not normalized, so W+D gives (6, 0, 6), about 8.49 in length.
            vel *= MOVE_SPEED;

            if (vel.sqrMagnitude != 0f)
            {
                // Holding Shift makes each held axis 6 × 5 = 30.
                if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
                {
                    vel *= MOVE_SPEED_SHIFT_FACTOR;
                }
                
                m_inputHandler.MoveCamera(Vector3.zero, vel);
            }
        }

        /// <summary>
        /// The class keeps no state, so there is nothing to release.
        /// </summary>
        public override void Destroy()
        {
        }
    }
}
