/*
 * Turns the mouse into a selector. The first selection button is read directly, while the second
 * may be a button or an axis. The ray is cast from the main camera through the mouse position,
 * which also serves as the raycast screen position.
 */
namespace PrideRel
{
    using UnityEngine;

    public class VALNODEXSelectorMouse : VALNODEXSelectorBase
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

            // && binds tighter than ||, and triggerDown makes an axis fire Down only once. An axis
            // at 0.8 gives Down and Pressed, the next 0.8 frame gives only Pressed, then 0.2 gives
            // Up and clears triggerDown. At exactly 0.5 neither threshold holds.
            if (Input.GetButtonDown(button2L) || Input.GetAxis(button2L) > 0.5f && !triggerDown)
            {
                triggerDown = true;
                ButtonSel2LeftDownState = true;
            }
            else
            {
                ButtonSel2LeftDownState = false;
            }
            if (Input.GetButton(button2L) || Input.GetAxis(button2L) > 0.5f && triggerDown)
            {
                triggerDown = true;
                ButtonSel2LeftPressedState = true;
            }
            else
            {
                ButtonSel2LeftPressedState = false;
            }
            if (Input.GetButtonUp(button2L) || Input.GetAxis(button2L) < 0.5f && triggerDown)
            {
                triggerDown = false;
                ButtonSel2LeftUpState = true;
            }
            else
            {
                ButtonSel2LeftUpState = false;
            }

            m_SelectorRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            m_SelectorScreenPosition = Input.mousePosition;
        }
    }
}
