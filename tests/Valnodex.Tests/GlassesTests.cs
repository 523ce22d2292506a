/*
 * Drives the glasses viewer with a simulated shell: the constructor reports one VIB with a wand on
 * port A, and each test sets tracking flags and poses on CastARShell, steps frames, then checks
 * the camera rig, the world scale or the wand. CastARShell is read through the type, so its values
 * outlive a test; Dispose therefore returns every field a test may touch to its untracked default
 * before the base teardown. EnterWithGlasses writes the viewer settings and a saved login first,
 * so that StartHome(true) reaches a room without the manual login.
 */
using System.IO;
using CastAR;
using PrideRel;
using UnityEngine;
using Xunit;

namespace Valnodex.Tests
{
    // The projected-AR glasses viewer, with one glasses unit and its wand plugged in.
    public class GlassesTests : EngineTest
    {
        /// <summary>
        /// The wand button used throughout: cast to ECastARWandButtons for the wand queries, and as
        /// a raw bit in the shell's button masks.
        /// </summary>
        const ECastARWandButtons ButtonA = (ECastARWandButtons)1;

        public GlassesTests()
        {
            CastARShell.NumVIBs = 1;
            CastARShell.PortAPeripheral = ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_WAND;
        }

        public override void Dispose()
        {
            CastARShell.NumVIBs = 0;
            CastARShell.PortAPeripheral = ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_NONE;
            CastARShell.GlassesTracked = false;
            CastARShell.HeadPose = Matrix4x4.identity;
            CastARShell.WandTracked = false;
            CastARShell.WandPose = Matrix4x4.identity;
            // A new results value clears both the current and toggled button masks that a test
            // set.
            CastARShell.WandResults = new TCastARWandResults();
            base.Dispose();
        }

        // A glasses user goes straight from the login to the first world.
        static GameObject EnterWithGlasses(string iniPath)
        {
            File.WriteAllLines(iniPath, new[] { "ActorType=ThirdPerson", "ViewerType=CastAR" });
            // The saved login sits in the persistent data path; with it StartHome(true) is
            // expected to be in a room within 10 frames, which the assert checks.
            File.WriteAllLines(Path.Combine(EngineHost.PersistentDataPath, "NuSet.con"), new[] { "alice", "secret1" });
            Valnodex.Example.Scenes.StartHome(true);
            EngineHost.Frames(10);
            Assert.True(PhotonNetwork.inRoom);
            // The lookup expects the avatar's view ID to be the player ID times 1000 plus 1, e.g.
            // 1001 for player 1.
            return PhotonView.Find(PhotonNetwork.player.ID * 1000 + 1).gameObject;
        }

        // Refused by the cloud, a glasses user stays at home at the manual login, whose launcher gives the glasses their rig.
        [Fact]
        public void AGlassesUserRefusedByTheCloudHasTheGlassesRigAtHome()
        {
            File.WriteAllLines(IniPath, new[] { "ActorType=ThirdPerson", "ViewerType=CastAR" });
            StartHome(false);
            // The camera's grandparent is the home root, so the rig hangs in the home scene rather
            // than under an avatar.
            Assert.Equal("RootHome", UnityEngine.Object.FindObjectOfType<CastARCamera>().transform.parent.parent.name);
        }

        [Fact]
        public void TheGlassesStartAndTheCameraPosesAndCapturesItsEyes()
        {
            GameObject avatar = EnterWithGlasses(IniPath);
            CastARInterface glasses = CastARInterface.Instance;
            Assert.Equal(1, glasses.m_nNumVIBs);
            Assert.True(glasses.IsPeripheralValid(0, ECastARVIBPeripheralPorts.CASTAR_VIB_PERIPHERAL_PORT_A));
            CastARCamera camera = avatar.GetComponentInChildren<CastARCamera>();
            Assert.Same(camera, CastARRenderer.Instance.m_CastARCameras[0]);

            // The head 2 cm from the tracking origin, the rig, at the world scale of 0.02 the rig starts with.
            CastARShell.GlassesTracked = true;
            // An offset of 0.02 divided by the 0.02 world scale is one rig unit, the distance of
            // the expected camera point (0,0,1) from the rig.
            CastARShell.HeadPose = Matrix4x4.TRS(new Vector3(0, 0, -0.02f), Quaternion.identity, Vector3.one);
            EngineHost.Frame();
            Transform rig = camera.transform.parent;
            Assert.True(camera.m_bTrackingValid);
            Assert.True(Vector3.Distance(rig.TransformPoint(new Vector3(0, 0, 1)), camera.transform.position) < 1e-4f);
            // The camera renders into eye target 1 of composite 0 rather than to the screen.
            Assert.Same(CastARRenderer.Instance.m_CompositeInfo[0].m_EyeTargets[1], camera.m_Camera.targetTexture);
            // Turning the actor turns the view about it.
            Vector3 seen = camera.transform.position;
            // Fire3 held with Mouse X is the turn input; the camera moving more than one unit
            // while staying at the same rig-local point shows that the whole rig turned.
            Input.SetButton("Fire3", true);
            Input.SetAxis("Mouse X", 90);
            EngineHost.Frame();
            Assert.True(Vector3.Distance(seen, camera.transform.position) > 1);
            Assert.True(Vector3.Distance(rig.TransformPoint(new Vector3(0, 0, 1)), camera.transform.position) < 1e-4f);
        }

        [Fact]
        public void TheRigTurnsTheActorAndClampsTheWorldScale()
        {
            GameObject avatar = EnterWithGlasses(IniPath);
            float yaw = avatar.transform.eulerAngles.y;
            Input.SetButton("Fire3", true);
            Input.SetAxis("Mouse X", 10);
            EngineHost.Frame();
            // A Mouse X of 10 is expected to lower the actor's yaw by 10 degrees in a single
            // frame, compared to 3 decimals.
            Assert.Equal(yaw - 10, avatar.transform.eulerAngles.y, 3);

            // Holding the d-pad down for 25 frames shrinks the scale to its lower clamp of 0.01;
            // one frame of a huge positive value reaches the upper clamp of 2.
            Input.SetAxis("X360DpadVertical", -1);
            EngineHost.Frames(25);
            Assert.Equal(0.01f, CastARInterface.Instance.m_Config.m_flWorldScale);
            Input.SetAxis("X360DpadVertical", 10000);
            EngineHost.Frame();
            Assert.Equal(2f, CastARInterface.Instance.m_Config.m_flWorldScale);
        }

        [Fact]
        public void TheWandsButtonsAndPoseReachTheWand()
        {
            // The shell is set before the components exist, so their first frame already sees a
            // tracked wand with the button both down and toggled.
            CastARShell.WandTracked = true;
            CastARShell.WandPose = Matrix4x4.TRS(new Vector3(-1, 0, 0), Quaternion.identity, Vector3.one);
            CastARShell.WandResults.m_nCurrentButtons = (uint)ButtonA;
            CastARShell.WandResults.m_nToggledButtons = (uint)ButtonA;
            new GameObject("Glasses").AddComponent<CastARInterface>();
            CastARWand wand = new GameObject("Wand").AddComponent<CastARWand>();
            EngineHost.Frame();

            // A tracker pose at x = -1 gives the wand at x = +1, so the wand mirrors the tracker's
            // x axis.
            Assert.Equal(new Vector3(1, 0, 0), wand.transform.position);
            Assert.True(wand.GetButtonDown(ButtonA));
            Assert.False(wand.GetButtonUp(ButtonA));

            // Clearing only the current mask, with the toggled bit still set, makes the button
            // read as released.
            CastARShell.WandResults.m_nCurrentButtons = 0;
            EngineHost.Frame();
            Assert.True(wand.GetButtonUp(ButtonA));

            // The wand turned a quarter about its up axis: its tip offsets are in its own axes.
            CastARShell.WandPose = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 90, 0), Vector3.one);
            // Turned 90 degrees about y, the local offset (0,0,1) points along world +x, and with
            // x mirrored the wand ends at (-1,0,0); the yaw shows as -90 in the expected rotation.
            wand.m_vTipPositionOffset = new Vector3(0, 0, 1);
            wand.m_vTipRotationOffset = new Vector3(30, 0, 0);
            EngineHost.Frame();
            Assert.True(Vector3.Distance(new Vector3(-1, 0, 0), wand.transform.position) < 1e-4f, wand.transform.position.ToString());
            Assert.True(Quaternion.Angle(Quaternion.Euler(30, -90, 0), wand.transform.rotation) < 0.01f, wand.transform.eulerAngles.ToString());
        }
    }
}
