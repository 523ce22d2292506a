namespace PrideRel
{
    using UnityEngine;
    using UnityEngine.VR;

    /// <summary>
    /// Gaze selector: the ray comes from the main camera and the screen point is the view centre.
    /// </summary>
    public class VALNODEXSelectorCameraLookAt : VALNODEXSelectorBase
    {
        public string button1L = "Selection1L";
        public string button2L = "Selection2L";
        private bool triggerDown = false;

        public override bool IsActive()
        {
            return true;
        }

        public override void UpdateState()
        {
            ButtonSel1LeftDownState = Input.GetButtonDown(button1L);
            ButtonSel1LeftPressedState = Input.GetButton(button1L);
            ButtonSel1LeftUpState = Input.GetButtonUp(button1L);

            // We use a trigger, this is used to emulated a down/up like a button state
            if (Input.GetButtonDown(button2L) || Input.GetAxis(button2L) > 0.5f && !triggerDown)
            {
                triggerDown = true;
                ButtonSel2LeftDownState = true;
            }
            else
            {
                ButtonSel2LeftDownState = false;
            }
            // While keeping the trigger down we consider it pressed
            if (Input.GetButton(button2L) || Input.GetAxis(button2L) > 0.5f && triggerDown)
            {
                triggerDown = true;
                ButtonSel2LeftPressedState = true;
            }
            else
            {
                ButtonSel2LeftPressedState = false;
            }
            // When releasing the trigger, there's an up action
            if (Input.GetButtonUp(button2L) || Input.GetAxis(button2L) < 0.5f && triggerDown)
            {
                triggerDown = false;
                ButtonSel2LeftUpState = true;
            }
            else
            {
                ButtonSel2LeftUpState = false;
            }

            // Update the screen position, the origin of our laser beam (ray) is our dummy camera
            m_SelectorRay.origin = Camera.main.transform.position;
            m_SelectorRay.direction = Camera.main.transform.forward;

            if (VRSettings.enabled && VRSettings.loadedDeviceName != "None")
            {
                // In VR the centre is taken from the eye texture, because raycasts use pixel
                // coordinates of that size.
                m_SelectorScreenPosition.Set(VRSettings.eyeTextureWidth / 2, VRSettings.eyeTextureHeight / 2, 0f);
            }
            else
            {
                // Instead we use the screen position
                m_SelectorScreenPosition.Set(Screen.width / 2, Screen.height / 2, 0f);
            }
        }
    }
}
