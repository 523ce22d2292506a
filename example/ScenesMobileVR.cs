// The host's part for the mobile VR and headset viewers: their rigs and the lens calibration prefab.
using PrideRel;
using UnityEngine;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // The tracked rig: the main camera, over the whole screen, between the two eye cameras, whose lens distortion
        // (its shader a blank placeholder) is off until calibrated; they split the screen, the left eye's view on its
        // left half, the right eye's on its right.
        static GameObject CameraDive()
        {
            GameObject rig = Node("ActorCameraDive", null, typeof(VALNODEXCameraDive));
            Node("Camera_middle", rig.transform, typeof(Camera)).tag = "MainCamera";
            Shader distortion = new Shader { name = "BarrelDistortion" };
            foreach (string eye in new[] { "Camera_left", "Camera_right" })
            {
                GameObject camera = Node(eye, rig.transform, typeof(Camera), typeof(BarrelDistortionEffect));
                camera.GetComponent<BarrelDistortionEffect>().BarrelDistortionShader = distortion;
                camera.GetComponent<BarrelDistortionEffect>().enabled = false;
                camera.GetComponent<Camera>().rect = new Rect(eye == "Camera_left" ? 0 : 0.5f, 0, 0.5f, 1);
            }
            return rig;
        }

        // Two slide bars on the calibration layer, saved with calls to the controller's handlers; each spans
        // the effect's own value (a field of view of 1.69 radians, a zoom of 1) and starts at it. They lie one above
        // the other on a world canvas a metre before the eyes, each 60 cm long.
        static GameObject BarrelDistortionCalibration()
        {
            GameObject calibration = Node("BarrelDistortionCalibration", null, typeof(BarrelDistortionController));
            BarrelDistortionController controller = calibration.GetComponent<BarrelDistortionController>();
            Canvas canvas = UI<Canvas>("Canvas", calibration.transform);
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            canvas.transform.localPosition = new Vector3(0, 0, 1);
            canvas.transform.localScale = Vector3.one * 0.002f;
            controller.SlideDistortion = UI<UISlideBar>("SlideDistortion", canvas.transform);
            controller.SlideSize = UI<UISlideBar>("SlideSize", canvas.transform);
            SlideBar(controller.SlideDistortion, 0, Mathf.PI, 1.69f).onValueChanged.AddPersistentListener(controller, "OnChangeDistotion");
            SlideBar(controller.SlideSize, 0.5f, 2, 1).onValueChanged.AddPersistentListener(controller, "OnChangeSize");
            ((RectTransform)controller.SlideDistortion.transform).anchoredPosition = new Vector2(0, 25);
            ((RectTransform)controller.SlideSize.transform).anchoredPosition = new Vector2(0, -25);
            foreach (Transform node in calibration.GetComponentsInChildren<Transform>())
            {
                node.gameObject.layer = LayerMask.NameToLayer("BarrelDistortionCalibration");
            }
            return calibration;
        }

        static Slider SlideBar(UISlideBar bar, float min, float max, float value)
        {
            bar.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(300, 30);
            Slider slider = bar.gameObject.AddComponent<Slider>();
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
            return slider;
        }

        // The headset rig: its eye camera, which the head's tracking turns.
        static GameObject CameraOculus()
        {
            GameObject rig = Node("ActorCameraOculus", null, typeof(VALNODEXCameraOculus));
            Node("CenterEyeAnchor", rig.transform, typeof(Camera)).tag = "MainCamera";
            return rig;
        }
    }
}
