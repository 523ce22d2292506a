/*
 * Finds the left and right child cameras next to the main camera at start, turns on their
 * BarrelDistortionEffect, and forwards slider values to both, so the two eyes always get the same
 * settings.
 */
using UnityEngine;

public class BarrelDistortionController : MonoBehaviour
{

    public UISlideBar SlideDistortion;

    public UISlideBar SlideSize;

    private BarrelDistortionEffect LeftCameraDistortion;
    private BarrelDistortionEffect RightCameraDistortion;

    // Use this for initialization
    void Start()
    {

        if (Camera.main.transform.parent.Find("Camera_left"))
        {
            LeftCameraDistortion = Camera.main.transform.parent.Find("Camera_left").GetComponent<BarrelDistortionEffect>();
            LeftCameraDistortion.enabled = true;
        }


        if (Camera.main.transform.parent.Find("Camera_right"))
        {
            RightCameraDistortion = Camera.main.transform.parent.Find("Camera_right").GetComponent<BarrelDistortionEffect>();
            RightCameraDistortion.enabled = true;
        }

    }

    void Update()
    {

    }

    /// <summary>
    /// Writes FOV_Radians on both eyes. An effect with Auto set overwrites this value from its own
    /// camera on the next render.
    /// </summary>
    public void OnChangeDistotion(float value)
    {
        LeftCameraDistortion.FOV_Radians = value;
        RightCameraDistortion.FOV_Radians = value;
    }

    public void OnChangeSize(float value)
    {
        LeftCameraDistortion.ZOOM = value;
        RightCameraDistortion.ZOOM = value;
    }


}
