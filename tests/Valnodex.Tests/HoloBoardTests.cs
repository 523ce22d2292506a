using LE_LevelEditor.Events;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // J6 for a presenter: the holoboard as SetActorObject builds it for ActorType.Presenter. No start
    // gives that type (the settings know FirstPerson and ThirdPerson only, and the world launcher spawns
    // no presenter), so a first-person desktop user, for whom the manager builds no panels, gets the
    // type and UI mode that Start gives a presenter at a desktop, and its avatar is handed on again.
    public class HoloBoardTests : EngineTest
    {
        GameObject avatar;

        PresenterHoloBoardMode EnterAsPresenter(string viewer = "DesktopClassic")
        {
            avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=" + viewer);
            Assert.Empty(VALNODEXPanelManager.Instance.FramePanelsList);
            Scenes.Set(VALNODEXConfigManager.Instance, "_actorType", ActorType.Presenter);
            Scenes.Set(VALNODEXPanelManager.Instance, "m_ViewerUIType", ViewerUIType.Holoboard);
            VALNODEXPanelManager.Instance.SetActorObject(avatar);
            EngineHost.Frame();
            return PresenterHoloBoardMode.Instance;
        }

        static ValnodexFramePanel Panel(string name)
        {
            return VALNODEXPanelManager.Instance.FramePanelsList.Find(p => p.PanelName == name);
        }

        static float Alpha(ValnodexFramePanel panel)
        {
            return panel.GetComponentInParent<CanvasGroup>().alpha;
        }

        static void PressSel1()
        {
            Input.SetButton("Selection1L", true);
            EngineHost.Frames(2);
            Input.SetButton("Selection1L", false);
            EngineHost.Frames(2);
        }

        [Fact]
        public void Sel1TogglesTheBoardBesideTheAvatar()
        {
            PresenterHoloBoardMode board = EnterAsPresenter();
            ValnodexFramePanel library = Panel("ObjectLibraryWindow");
            Assert.Equal(PanelType.HoloWindow, library.Type);
            Assert.False(board.HoloBoardActive);
            Assert.Equal(0, Alpha(library));

            PressSel1();
            Assert.True(board.HoloBoardActive);
            Assert.Equal(1, Alpha(library));
            Assert.Equal(avatar.transform.position + new Vector3(0, 0.6f, 0), board.transform.position);

            PressSel1();
            Assert.False(board.HoloBoardActive);
            Assert.Equal(0, Alpha(library));
        }

        [Fact]
        public void ASelectionSwapsTheLibraryForTheSelectionToolbar()
        {
            EnterAsPresenter();
            PressSel1();
            ValnodexFramePanel library = Panel("ObjectLibraryWindow");
            ValnodexFramePanel editModes = Panel("SelectionEditModesToolBar");
            Assert.Equal(PanelState.Closed, editModes.State);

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
            EnterAsPresenter();
            Transform options = VALNODEXPanelManager.Instance.transform.Find("ContentOptions/OptionsGrid");
            CanvasGroup counter = GameObject.FindWithTag("FPS").GetComponent<CanvasGroup>();

            options.Find("ShowFPS/ToggleFPS").GetComponent<Toggle>().isOn = true;
            Assert.Equal(1, counter.alpha);
            options.Find("ShowFPS/ToggleFPS").GetComponent<Toggle>().isOn = false;
            Assert.Equal(0, counter.alpha);

            options.Find("FlyMode/ToggleFlyMode").GetComponent<Toggle>().isOn = true;
            Assert.True(avatar.GetComponent<VALNODEXActorController>().FlyMode);
            options.Find("FlyMode/ToggleFlyMode").GetComponent<Toggle>().isOn = false;
            Assert.False(avatar.GetComponent<VALNODEXActorController>().FlyMode);
        }

        [Fact]
        public void DraggingAHoloWindowTurnsItAroundTheBoard()
        {
            PresenterHoloBoardMode board = EnterAsPresenter();
            PressSel1();
            ValnodexFramePanel library = Panel("ObjectLibraryWindow");
            HoloPanelController drag = library.GetComponent<HoloPanelController>();
            VALNODEXSelectorBase gaze = VALNODEXCanvasInputModule.Instance.InputSelectors[0];
            Transform eye = Camera.main.transform;
            Input.SetButton("Selection2L", true);

            eye.position = board.transform.position;
            eye.rotation = board.transform.rotation;
            gaze.UpdateState();
            drag.OnDragBegin();
            eye.rotation = board.transform.rotation * Quaternion.Euler(0, 10, 0);
            gaze.UpdateState();
            drag.OnDrag();

            Assert.Equal(10, drag.holoCanvas.CanvasPos.x, 3);
            Assert.Equal(10, library.transform.parent.localEulerAngles.y, 3);
            Assert.True(board.transform.InverseTransformPoint(library.transform.position).x > 0);
        }
    
        // J27: a mobile VR viewer whose lens distortion is drawn in software gets the calibration in its options.
        [Fact]
        public void TheLensCalibrationSetsTheEyesDistortionAndClosingRestoresTheCameras()
        {
            UnityEngine.VR.VRSettings.loadedDeviceName = "None";
            try
            {
                EnterAsPresenter("MobileVR");
                Transform button = VALNODEXPanelManager.Instance.transform.Find("ContentOptions/OptionsGrid/BarrelDistortion");
                Assert.True(button.gameObject.activeSelf);
                Scenes.Click(button);
                EngineHost.Frame();

                BarrelDistortionController calibration = Object.FindObjectOfType<BarrelDistortionController>();
                Transform rig = Camera.main.transform.parent;
                Camera left = rig.Find("Camera_left").GetComponent<Camera>();
                int mask = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("BarrelDistortionCalibration"));
                Assert.Equal(mask, Camera.main.cullingMask);
                Assert.Equal(mask, left.cullingMask);
                Assert.True(left.GetComponent<BarrelDistortionEffect>().enabled);
                Assert.False(avatar.GetComponent<VALNODEXActorController>().CanMove);

                calibration.SlideDistortion.GetComponent<Scrollbar>().value = 0.8f;
                calibration.SlideSize.GetComponent<Scrollbar>().value = 0.6f;
                Assert.Equal(0.8f, rig.Find("Camera_right").GetComponent<BarrelDistortionEffect>().FOV_Radians);
                Assert.Equal(0.6f, left.GetComponent<BarrelDistortionEffect>().ZOOM);

                PressSel1();
                Assert.True(calibration == null);
                Assert.Equal(-1, Camera.main.cullingMask);
                Assert.Equal(-1, left.cullingMask);
                Assert.True(avatar.GetComponent<VALNODEXActorController>().CanMove);
            }
            finally
            {
                UnityEngine.VR.VRSettings.loadedDeviceName = "";
            }
        }
    }
}
