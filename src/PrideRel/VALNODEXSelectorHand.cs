/*
 * Turns a tracked hand into a selector. Each UpdateState copies the Axis0 input into the first
 * selection button states and Axis1 into the second, and points the ray from the hand along its
 * forward axis. The hand field must be assigned before UpdateState runs.
 */
namespace PrideRel
{
    using UnityEngine;
    using UnityEngine.VR;
    using Valve.VR;

    public class VALNODEXSelectorHand : VALNODEXSelectorBase
    {
        public NewtonVR.VALNODEXHand hand;

        public override bool IsActive()
        {
            return true;
        }

        public override void UpdateState()
        {
            ButtonSel1LeftDownState = hand.Inputs[EVRButtonId.k_EButton_Axis0].PressDown;
            ButtonSel1LeftPressedState = hand.Inputs[EVRButtonId.k_EButton_Axis0].IsPressed;
            ButtonSel1LeftUpState = hand.Inputs[EVRButtonId.k_EButton_Axis0].PressUp;

            ButtonSel2LeftDownState = hand.Inputs[EVRButtonId.k_EButton_Axis1].PressDown;
            ButtonSel2LeftPressedState = hand.Inputs[EVRButtonId.k_EButton_Axis1].IsPressed;
            ButtonSel2LeftUpState = hand.Inputs[EVRButtonId.k_EButton_Axis1].PressUp;

            // Update the screen position, the origin of our laser beam (ray) is our dummy camera
            m_SelectorRay.origin = hand.gameObject.transform.position;
            m_SelectorRay.direction = hand.gameObject.transform.forward;

            // The raycast position is the centre of the eye texture when a VR device is loaded,
            // otherwise the centre of the screen; integer division makes 1920 by 1080 give 960,
            // 540.
            if (VRSettings.enabled && VRSettings.loadedDeviceName != "None")
            {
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
