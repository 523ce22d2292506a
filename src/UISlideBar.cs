using UnityEngine;

/// <summary>
/// A slide bar of the calibration panel; its values reach BarrelDistortionController through the slider events.
/// </summary>
public class UISlideBar : MonoBehaviour
{
}
