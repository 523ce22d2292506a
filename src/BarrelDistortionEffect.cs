/*
 * Post-processes the camera image through a material built from the assigned shader, and passes it
 * the field of view in radians and a zoom factor on every rendered frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class BarrelDistortionEffect : MonoBehaviour
{
    public Shader BarrelDistortionShader;

    private Material BarrelDistortionMaterial;
    public bool Auto = false;
    public float FOV_Radians = 1.69f;
    public float ZOOM = 1.0f;
    // Use this for initialization
    void Awake()
    {
        if (BarrelDistortionShader == null)
        {
            Debug.Log("Radial Undistortion disabled: shader not found.");
            return;
        }

        BarrelDistortionMaterial = new Material(BarrelDistortionShader);
    }

    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        if (BarrelDistortionMaterial == null)
        {
            Graphics.Blit(source, dest);
            return;
        }
        // With Auto on, the camera's vertical field of view in degrees is converted to radians (60
        // becomes about 1.047), and this replaces any value set from outside.
        if (Auto)
        {
            FOV_Radians = GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad;
        }
        BarrelDistortionMaterial.SetFloat("FOV", FOV_Radians);
        BarrelDistortionMaterial.SetFloat("ZOOM", ZOOM);
        Graphics.Blit(source, dest, BarrelDistortionMaterial);

    }
}
