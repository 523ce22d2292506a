// Stand-in for NewtonVR's hand and its button inputs, renamed VALNODEXHand by the project (device SDK stand-in, see README).
using System;
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

namespace NewtonVR
{
    // One controller. The host presses and releases its buttons between frames; PressDown and
    // PressUp then hold for one frame (cleared in LateUpdate, after every Update has read them).
    public class VALNODEXHand : MonoBehaviour
    {
        [NonSerialized]
        public Dictionary<EVRButtonId, VALNODEXButtonInputs> Inputs = CreateInputs();

        // What the hand holds, if anything; the host sets it.
        public VALNODEXInteractable CurrentlyInteracting;

        private static Dictionary<EVRButtonId, VALNODEXButtonInputs> CreateInputs()
        {
            Dictionary<EVRButtonId, VALNODEXButtonInputs> inputs = new Dictionary<EVRButtonId, VALNODEXButtonInputs>();
            foreach (EVRButtonId id in Enum.GetValues(typeof(EVRButtonId)))
            {
                inputs[id] = new VALNODEXButtonInputs();
            }
            return inputs;
        }

        private void LateUpdate()
        {
            foreach (VALNODEXButtonInputs input in Inputs.Values)
            {
                input.PressDown = false;
                input.PressUp = false;
            }
        }
    }

    public class VALNODEXButtonInputs
    {
        public bool PressDown;
        public bool PressUp;
        public bool IsPressed;
        public float SingleAxis;

        public void Press()
        {
            if (!IsPressed)
            {
                IsPressed = true;
                PressDown = true;
            }
        }

        public void Release()
        {
            if (IsPressed)
            {
                IsPressed = false;
                PressUp = true;
            }
        }
    }
}
