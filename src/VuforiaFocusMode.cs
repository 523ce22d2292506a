/*
 * Keeps the AR camera in continuous autofocus. Start registers callbacks so that SetFocus runs
 * when Vuforia starts and again each time it resumes from a pause.
 */
using UnityEngine;

public class VuforiaFocusMode : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Vuforia.VuforiaBehaviour.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
        Vuforia.VuforiaBehaviour.Instance.RegisterOnPauseCallback(OnPaused);
    }

    void OnVuforiaStarted()
    {
        SetFocus();
    }

    void OnPaused(bool paused)
    {
        // Pausing does nothing; only the resume call applies the focus mode again.
        if (!paused) // resumed
        {
            SetFocus();
        }
    }

    void SetFocus()
    {
        // If continuous autofocus is refused, normal focus mode is tried instead, and either
        // outcome is only logged.
        bool continuousFocusSet = Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

        if (continuousFocusSet)
        {
            Debug.Log("Successfully enabled Continuous Autofocus mode");
        }
        else
        {
            Debug.Log("can't enable Autofocus mode");
            bool normalFocusSet = Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_NORMAL);

            if (normalFocusSet)
            {
                Debug.Log("Successfully enabled normal focus mode");
            }
            else
            {
                Debug.Log("can't enable normal focus mode");
            }
        }
    }
}
