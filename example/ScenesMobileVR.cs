// The host's part for the mobile VR viewer: its stereo rig and the lens calibration prefab.
using PrideRel;
using UnityEngine;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // The tracked rig: the main camera between the two eye cameras, whose lens distortion is off until calibrated.
        static GameObject CameraDive()
        {
            GameObject rig = Node("ActorCameraDive", null, typeof(VALNODEXCameraDive));
            Node("Camera_middle", rig.transform, typeof(Camera)).tag = "MainCamera";
            foreach (string eye in new[] { "Camera_left", "Camera_right" })
            {
                Node(eye, rig.transform, typeof(Camera), typeof(BarrelDistortionEffect)).GetComponent<BarrelDistortionEffect>().enabled = false;
            }
            return rig;
        }

        // Two slide bars on the calibration layer, saved with calls to the controller's handlers.
        static GameObject BarrelDistortionCalibration()
        {
            GameObject calibration = Node("BarrelDistortionCalibration", null, typeof(BarrelDistortionController));
            BarrelDistortionController controller = calibration.GetComponent<BarrelDistortionController>();
            Transform canvas = UI<Canvas>("Canvas", calibration.transform).transform;
            controller.SlideDistortion = UI<UISlideBar>("SlideDistortion", canvas);
            controller.SlideSize = UI<UISlideBar>("SlideSize", canvas);
            controller.SlideDistortion.gameObject.AddComponent<Scrollbar>().onValueChanged.AddPersistentListener(controller, "OnChangeDistotion");
            controller.SlideSize.gameObject.AddComponent<Scrollbar>().onValueChanged.AddPersistentListener(controller, "OnChangeSize");
            foreach (Transform node in calibration.GetComponentsInChildren<Transform>())
            {
                node.gameObject.layer = LayerMask.NameToLayer("BarrelDistortionCalibration");
            }
            return calibration;
        }
    }
}
