/*
 * Adds StepValue to, or subtracts it from, the number typed in an InputField when the stepper
 * buttons are clicked. The text is parsed as a float; if parsing fails, the click does nothing.
 * The result is written back, and the field is deactivated and reactivated. For example, "1.5"
 * with the default step of 0.1 becomes about 1.6.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrideRel
{
    public class StepperNumericField : MonoBehaviour
    {
        public InputField SteppedField;

        public float StepValue = 0.1f;
        // Use this for initialization
        void Start()
        {
            // Start only logs a warning when no field is assigned; it does not disable the
            // stepper.
            if (SteppedField == null)
            {
                Debug.LogWarning("Set Field");
                return;
            }

        }

        public void OnStepperUpClick()
        {
            Debug.Log("OnStepperUpClick");
            float d;
            // Parsing and ToString both use the current culture, so the decimal separator
            // round-trips consistently.
            if (float.TryParse(SteppedField.text, out d))
            {
                Debug.Log("OnStepperUpClick");

                d += StepValue;
                Debug.Log("d: " + d);
                SteppedField.text = d.ToString();
                SteppedField.DeactivateInputField();
                SteppedField.ActivateInputField();
            }
        }

        public void OnStepperDownClick()
        {
            Debug.Log("OnStepperDownClick");
            float d;
            if (float.TryParse(SteppedField.text, out d))
            {
                d -= StepValue;
                Debug.Log("d: " + d);

                SteppedField.text = d.ToString();
                SteppedField.DeactivateInputField();
                SteppedField.ActivateInputField();
            }
        }
    }
}
