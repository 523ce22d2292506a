/*
 * Tests the holoboard of headset users: a Selection1L press toggles the board with its windows and
 * toolbars, the gaze plus a trigger opens and uses windows, and Selection2L held as an axis drags
 * windows or sliders. EnterWithHeadset sets up phone VR first when the viewer is MobileVR, then
 * enters the workshop as a first-person supervisor and keeps the avatar for position checks.
 * Panels are found by name in the panel manager's list at each use, and their visibility is read
 * from a parent CanvasGroup's alpha, so a closed panel is still found. Button helpers step extra
 * frames so that a press and its release fall in different updates.
 */
using LE_LevelEditor.Events;
using NewtonVR;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VR;
using Valnodex.Example;
using Valve.VR;
using Xunit;

namespace Valnodex.Tests
{
    // For headset users: the holoboard that SetActorObject builds in the Holoboard UI mode.
    public class HoloBoardTests : EngineTest
    {
        /// <summary>
        /// Set by EnterWithHeadset and read by tests that compare positions or the actor
        /// controller.
        /// </summary>
        GameObject avatar;

        PresenterHoloBoardMode EnterWithHeadset(string viewer)
        {
            if (viewer == "MobileVR")
            {
                // Runs before EnterWorkshop, so the entry already happens with phone VR set up.
                PhoneVR();
            }
            avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=" + viewer, "AccountType=Supervisor");
            return PresenterHoloBoardMode.Instance;
        }

        static ValnodexFramePanel Panel(string name)
        {
            // List.Find returns null when no panel has that name, so a wrong name fails at the
            // first use of the result rather than here.
            return VALNODEXPanelManager.Instance.FramePanelsList.Find(p => p.PanelName == name);
        }

        static float Alpha(ValnodexFramePanel panel)
        {
            // The nearest CanvasGroup at or above the panel; these tests read 0 as hidden and 1 as
            // shown.
            return panel.GetComponentInParent<CanvasGroup>().alpha;
        }

        static void PressSel1()
        {
            // Held for two frames and released for two, so the press and its release land in
            // separate frames and the board toggles once.
            Input.SetButton("Selection1L", true);
            EngineHost.Frames(2);
            Input.SetButton("Selection1L", false);
            EngineHost.Frames(2);
        }

        // The board shown, and a window opened by the gaze on its icon on the quick access toolbar.
        static void OpenByGaze(string window)
        {
            PressSel1();
            // The icon lies under the toolbar at Content/ContentPanelsAccess/ followed by Icon and
            // the window name, e.g. IconOptions for Options.
            LookAt(Centre(Panel("QwickAccessToolBar").transform.Find("Content/ContentPanelsAccess/Icon" + window)));
            PullTrigger();
            Assert.Equal(PanelState.Opened, Panel(window + "Window").State);
        }

        static Transform OpenOptions()
        {
            OpenByGaze("Options");
            // The grid of option controls in the opened Options window; callers find toggles and
            // buttons by name under it.
            return Panel("OptionsWindow").transform.Find("Content/ContentOptions/OptionsGrid");
        }

        [Fact]
        public void Sel1TogglesTheBoardWithTheLibraryAndToolbarsBesideTheAvatar()
        {
            PresenterHoloBoardMode board = EnterWithHeadset("MobileVR");
            ValnodexFramePanel library = Panel("ObjectLibraryWindow");
            ValnodexFramePanel tools = Panel("QwickAccessToolBar");
            Assert.Equal(PanelType.HoloWindow, library.Type);
            Assert.Equal(PanelType.HoloToolbar, tools.Type);
            // The board starts hidden: inactive, with the library at alpha 0.
            Assert.False(board.HoloBoardActive);
            Assert.Equal(0, Alpha(library));

            PressSel1();
            Assert.True(board.HoloBoardActive);
            Assert.Equal(1, Alpha(library));
            Assert.Equal(PanelState.Opened, tools.State);
            Assert.Equal(PanelState.Opened, Panel("GeneralToolsToolBar").State);
            // The board is placed 0.6 units above the avatar; exact equality means it is already
            // there in the frame the press ends.
            Assert.Equal(avatar.transform.position + new Vector3(0, 0.6f, 0), board.transform.position);

            PressSel1();
            Assert.False(board.HoloBoardActive);
            Assert.Equal(0, Alpha(library));
            Assert.Equal(PanelState.Closed, tools.State);
        }

        [Fact]
        public void ASelectionSwapsTheLibraryForTheSelectionToolbar()
        {
            EnterWithHeadset("MobileVR");
            PressSel1();
            ValnodexFramePanel library = Panel("ObjectLibraryWindow");
            ValnodexFramePanel editModes = Panel("SelectionEditModesToolBar");
            Assert.Equal(PanelState.Closed, editModes.State);

            // Selecting Location1 through the editor event hides the library and opens the
            // selection edit modes; selecting null reverses both.
            LE_EventInterface.SelectObjectInScene(null, GameObject.Find("Location1"));
            Assert.Equal(0, Alpha(library));
            Assert.Equal(PanelState.Opened, editModes.State);
            Assert.Equal(1, Alpha(editModes));

            LE_EventInterface.SelectObjectInScene(null, null);
            Assert.Equal(1, Alpha(library));
            Assert.Equal(PanelState.Closed, editModes.State);
        }

        [Fact]
        public void TheBoardsOptionsFadeTheCounterAndSwitchFlyMode()
        {
            EnterWithHeadset("MobileVR");
            Transform options = OpenOptions();
            // The frame counter is found by its FPS tag and starts faded out.
            CanvasGroup counter = GameObject.FindWithTag("FPS").GetComponent<CanvasGroup>();
            Assert.Equal(0, counter.alpha);

            Scenes.Click(options.Find("ShowFPS/ToggleFPS"));
            Assert.Equal(1, counter.alpha);
            Scenes.Click(options.Find("ShowFPS/ToggleFPS"));
            Assert.Equal(0, counter.alpha);

            // Each click flips FlyMode on the avatar's actor controller.
            Scenes.Click(options.Find("FlyMode/ToggleFlyMode"));
            Assert.True(avatar.GetComponent<VALNODEXActorController>().FlyMode);
            Scenes.Click(options.Find("FlyMode/ToggleFlyMode"));
            Assert.False(avatar.GetComponent<VALNODEXActorController>().FlyMode);
        }

        [Fact]
        public void TheGazeDragsAHoloWindowAroundTheBoard()
        {
            PresenterHoloBoardMode board = EnterWithHeadset("MobileVR");
            PressSel1();
            ValnodexFramePanel library = Panel("ObjectLibraryWindow");
            HoloPanelController drag = library.GetComponent<HoloPanelController>();

            // The gaze takes the window by its header; its second selection is a trigger, an axis held past half.
            Vector3 grip = Centre(library.transform.Find("Header"));
            LookAt(grip);
            // An axis value of 1 counts as the trigger held and 0 as its release.
            Input.SetAxis("Selection2L", 1);
            EngineHost.Frame();
            // The gaze moves 0.3 units along the board's right before the release, so the window
            // is dragged that way.
            LookAt(grip + board.transform.right * 0.3f);
            Input.SetAxis("Selection2L", 0);
            EngineHost.Frame();

            // CanvasPos.x is an angle, expected between 5 and 20, and equal to the yaw in degrees
            // of the panel's parent.
            Assert.InRange(drag.holoCanvas.CanvasPos.x, 5, 20);
            Assert.Equal(drag.holoCanvas.CanvasPos.x, library.transform.parent.localEulerAngles.y, 3);
            Assert.True(board.transform.InverseTransformPoint(library.transform.position).x > 0.2f);
        }

        // The trigger on a panel is the panel's: the gaze on an inspector field keeps what the gaze selected.
        [Fact]
        public void TheTriggerOnAnInspectorFieldKeepsTheSelection()
        {
            EnterWithHeadset("MobileVR");
            OpenByGaze("Inspector");
            GameObject datasheet = GameObject.Find("Datasheet");
            LookAt(datasheet.transform.position);
            PullTrigger();
            // The gaze and trigger on a scene object select it.
            Assert.Same(datasheet, Manager.SelectedObject);

            InspectorController fields = Manager.InspectorBrowser.GetComponentInChildren<InspectorController>();
            // Gazing at the PosX field and pulling the trigger must not pick the object behind the
            // window.
            LookAt(Centre(fields.PosX.transform));
            PullTrigger();
            Assert.Same(datasheet, Manager.SelectedObject);
            Assert.Equal("Datasheet", Manager.InspectorBrowser.ObjectName.text);

            // On the window's empty part, along its bottom edge, the trigger keeps the selection and moves nothing.
            RectTransform window = (RectTransform)Panel("InspectorWindow").transform;
            Vector3 place = window.position;
            // A point 5 units above the bottom edge: the centre offset by minus half the height
            // plus 5, e.g. y = -195 for a window 400 tall.
            LookAt(Centre(window, new Vector2(0, 5 - window.rect.height / 2)));
            PullTrigger();
            Assert.Same(datasheet, Manager.SelectedObject);
            Assert.Equal(place, window.position);

            // The field the trigger took shows the next object's transform, and after a deselect the same object's again.
            GameObject manual = GameObject.Find("Manual");
            // The loop selects Manual, then looks into empty space to deselect, then selects
            // Manual again; PosX shows the x position with up to three decimals, e.g. 2.5 or 0.123
            // for 0.12345, and 0 after the deselect.
            foreach (GameObject next in new[] { manual, null, manual })
            {
                // One unit above the camera is taken as a point with no object, so the trigger
                // there deselects.
                LookAt(next != null ? next.transform.position : Camera.main.transform.position + Vector3.up);
                PullTrigger();
                Assert.Equal(next != null ? next.transform.position.x.ToString("##0.###") : "0", fields.PosX.text);
            }
        }

        [Fact]
        public void TheViveHandClicksAHoloWindowsCloseButton()
        {
            EnterWithHeadset("Vive");
            VALNODEXHand right = VALNODEXPlayer.Instance.RightHand;
            // A press and release of Axis0 on the right hand shows the board, after which the
            // library is visible.
            right.Inputs[EVRButtonId.k_EButton_Axis0].Press();
            EngineHost.Frame();
            right.Inputs[EVRButtonId.k_EButton_Axis0].Release();
            EngineHost.Frame();
            ValnodexFramePanel library = Panel("ObjectLibraryWindow");
            Assert.Equal(1, Alpha(library));

            // The hand is aimed at the close button before the Axis1 click, which closes the
            // library.
            right.transform.rotation = Quaternion.LookRotation(Centre(library.transform.Find("Header/ButtonClose")) - right.transform.position);
            EngineHost.Frame();
            right.Inputs[EVRButtonId.k_EButton_Axis1].Press();
            EngineHost.Frame();
            right.Inputs[EVRButtonId.k_EButton_Axis1].Release();
            EngineHost.Frame();
            Assert.Equal(PanelState.Closed, library.State);
            Assert.Equal(0, Alpha(library));
        }

        // A mobile VR viewer whose lens distortion is drawn in software gets the calibration in its options.
        [Fact]
        public void TheLensCalibrationSetsTheEyesDistortionAndClosingRestoresTheCameras()
        {
            EnterWithHeadset("MobileVR");
            // The calibration entry must be active in the Options grid for the gaze to trigger it.
            Transform button = OpenOptions().Find("BarrelDistortion");
            Assert.True(button.gameObject.activeSelf);
            LookAt(Centre(button));
            PullTrigger();

            BarrelDistortionController calibration = Object.FindObjectOfType<BarrelDistortionController>();
            Transform rig = Camera.main.transform.parent;
            Camera left = rig.Find("Camera_left").GetComponent<Camera>();
            // While calibrating, the main and left eye cameras draw only the UI and calibration
            // layers, one mask bit per layer.
            int mask = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("BarrelDistortionCalibration"));
            Assert.Equal(mask, Camera.main.cullingMask);
            Assert.Equal(mask, left.cullingMask);
            Assert.True(left.GetComponent<BarrelDistortionEffect>().enabled);
            // No log line reports a missing shader, so the effect found its shader.
            Assert.DoesNotContain(EngineHost.LogLines, l => l.Contains("shader not found"));
            Assert.False(avatar.GetComponent<VALNODEXActorController>().CanMove);

            // The gaze on the distortion bar's middle, the trigger held while the head turns to three quarters of it.
            RectTransform bar = (RectTransform)calibration.SlideDistortion.transform;
            LookAt(Centre(bar));
            Input.SetAxis("Selection2L", 1);
            EngineHost.Frame();
            // A quarter width right of centre is the 75% point, and the field of view is expected
            // to be 0.75 pi radians, the same on both eyes.
            LookAt(bar.TransformPoint(new Vector3(bar.rect.width / 4, 0, 0)));
            Input.SetAxis("Selection2L", 0);
            EngineHost.Frame();
            Assert.Equal(0.75f * Mathf.PI, left.GetComponent<BarrelDistortionEffect>().FOV_Radians, 2);
            Assert.Equal(left.GetComponent<BarrelDistortionEffect>().FOV_Radians, rig.Find("Camera_right").GetComponent<BarrelDistortionEffect>().FOV_Radians);
            // Setting the slider value in code fires its change event, which is expected to set
            // ZOOM on both eyes.
            calibration.SlideSize.GetComponent<Slider>().value = 1.4f;
            Assert.Equal(1.4f, left.GetComponent<BarrelDistortionEffect>().ZOOM);
            Assert.Equal(1.4f, rig.Find("Camera_right").GetComponent<BarrelDistortionEffect>().ZOOM);

            // Sel1 leaves the calibration: the controller is destroyed (Unity's == reports it as
            // null), both masks return to -1, every layer, and the avatar can move again.
            PressSel1();
            Assert.True(calibration == null);
            Assert.Equal(-1, Camera.main.cullingMask);
            Assert.Equal(-1, left.cullingMask);
            Assert.True(avatar.GetComponent<VALNODEXActorController>().CanMove);
        }
    }
}
