namespace LE_LevelEditor.LEInput
{
    using UnityEngine;	
	using PrideRel;
	using UnityEngine.VR;

	/// <summary>
	/// Handles look input, for both mouse and touch
	/// </summary>
    public class LE_InputDeviceLook : LE_InputDeviceBase
    {
		private const float MOUSE_WHEEL_SENSITIVITY = 200f;
        /// <summary>
        /// The position where the mouse started looking
        /// </summary>
        private Vector3 m_mouseLookStart = Vector3.zero;

        /// <summary>
        /// The most recent mouse position
        /// </summary>
        private Vector3 m_lastMousePosition = Vector3.zero;

        /// <summary>
        /// The last time that the user was touching the screen
        /// </summary>
        private float m_lastTouchTime = -100f;
		
		public string button2L = "Selection2L";

        public LE_InputDeviceLook(LE_IInputHandler p_inputHandler)
            : base(p_inputHandler)
        {
            m_lastMousePosition = Input.mousePosition;
        }

        public override void Update()
        {
            Vector3 mousePosition = new Vector3();

            if (VALNODEXConfigManager.Instance.viewerType == ViewerType.CardboardMain ||
                VALNODEXConfigManager.Instance.viewerType == ViewerType.Oculus ||
				VRSettings.enabled)
            {
                // In single view the cursor sits at the screen centre. This is integer division,
                // so a width of 1921 gives 960.
                mousePosition.x = Screen.width / 2;
            }
            else
            {
                // In split view, a quarter of the width is the centre of the left eye's half.
                mousePosition.x = Screen.width / 4;
            }
            
            mousePosition.y = Screen.height / 2;
			mousePosition.z = 0;

            // Prevent looking around when the user is touching the screen
            if (Input.touchCount != 0)
            {
                m_lastTouchTime = Time.realtimeSinceStartup;
                m_lastMousePosition = mousePosition;
                return;
            }

            // Prevent looking around for a moment after the user stopped touching the screen
            if (Time.realtimeSinceStartup - m_lastTouchTime <= 1f)
            {
                // While touching, and for one second after, the tracked position is kept in sync
                // and the method returns early. The cursor action state is not updated during that
                // time.
                m_lastMousePosition = mousePosition;
                return;
            }

            if (m_lastMousePosition != mousePosition)
            {
                m_inputHandler.SetCursorPosition(mousePosition);
            }
			// This is true on the press frame and on every frame the axis stays above 0.5, so a
			// held trigger keeps acting.
			m_inputHandler.SetIsCursorAction(Input.GetButtonDown(button2L) || Input.GetAxis(button2L) > 0.5);
			
        }

        public override void Destroy()
        {

        }
    }
}
