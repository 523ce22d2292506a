/*
 * Drives avatars through the engine host frame by frame, with no real devices or network. Each
 * test enters the workshop with chosen actor and viewer settings, then feeds axes, buttons,
 * headset poses or hand inputs, advances frames and checks transforms, velocities, animator
 * targets or labels. Inputs are cleared once the frames meant to see them have run, so later
 * frames run without them. The network tests add a remote player to the fake Photon server,
 * instantiate an actor as that player and push serialized data into its PhotonView, or read back
 * what the local avatar last sent. The logo test signs in through the home scene and waits for the
 * avatar's material to change.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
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
    // Move the avatar (walk, jump, fly) in first person, third person and Vive, through each viewer's rig.
    // Avatar presentation: name label, head look and place from the network, logo.
    public class AvatarTests : EngineTest
    {
        /// <summary>
        /// Compares straight-line distance within 0.01, because positions after physics frames are
        /// not exact; the failure message carries both vectors.
        /// </summary>
        static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void AFirstPersonAvatarWalksWhereTheMouseTurnedItAndJumps()
        {
            // The settings are passed in the same key=value form as the ini lines in the config
            // tests, and the call returns the local avatar.
            GameObject avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=DesktopClassic");
            VALNODEXActorController1P controller = avatar.GetComponent<VALNODEXActorController1P>();
            Vector3 start = avatar.transform.position;

            // One frame of Mouse X at 18 must give a yaw of 90, as asserted below, which is five
            // degrees per unit of mouse.
            Input.SetAxis("Mouse X", 18);
            EngineHost.Frame();
            Input.SetAxis("Mouse X", 0);
            Input.SetAxis("Vertical", 1);
            // The speed is sampled while Vertical is still held, before the thirty frames with no
            // input let the avatar stop.
            EngineHost.Frames(60);
            float speed = controller.Velocity.magnitude;
            Input.SetAxis("Vertical", 0);
            EngineHost.Frames(30);

            // A second of W walks along the turned look at about the forward speed, on the floor.
            Vector3 walked = avatar.transform.position - start;
            // A yaw of 90 makes forward world +X, which is why the walk direction is compared with
            // Vector3.right.
            Assert.Equal(90, avatar.transform.eulerAngles.y, 2);
            AssertNear(Vector3.right, walked.normalized);
            // The ranges leave room for speeding up at the start and slowing down after release.
            Assert.InRange(speed, 6.5f, 9);
            Assert.InRange(walked.magnitude, 6, 9);
            Assert.True(controller.Grounded);

            // A jump leaves the floor, under a metre, and the avatar comes down on it again.
            Input.SetButton("GamepadX", true);
            float top = start.y;
            // At least five frames run so the avatar has left the floor before Grounded can end
            // the loop, and at most 1000 so a jump that never lands fails the assertions instead
            // of hanging.
            for (int i = 0; i < 1000 && (i < 5 || !controller.Grounded); i++)
            {
                EngineHost.Frame();
                top = Mathf.Max(top, avatar.transform.position.y);
            }
            // The highest point must be between 0.2 and 1 above the starting height, and after
            // landing the height must match the start to three decimals.
            Assert.InRange(top - start.y, 0.2f, 1);
            EngineHost.Frames(5);
            Assert.True(controller.Grounded);
            Assert.Equal(start.y, avatar.transform.position.y, 3);

            // Looking far up stops the view at 85 degrees, upright.
            Input.SetAxis("Mouse Y", 40);
            EngineHost.Frame();
            Input.SetAxis("Mouse Y", 0);
            Assert.Equal(Mathf.Sin(85 * Mathf.Deg2Rad), Camera.main.transform.forward.y, 3);
            Assert.True(Camera.main.transform.up.y > 0);
        }

        [Fact]
        public void AFlyingFirstPersonAvatarMovesAlongItsLook()
        {
            GameObject avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=DesktopClassic");
            // Fly mode is switched on through the base controller component before any input
            // arrives.
            avatar.GetComponent<VALNODEXActorController>().FlyMode = true;

            // Mouse Y at 6 pitches the view up 30 degrees at the same five degrees per unit, so
            // the look's y is sin 30° = 0.5.
            Input.SetAxis("Mouse Y", 6);
            EngineHost.Frame();
            Input.SetAxis("Mouse Y", 0);
            Input.SetAxis("Vertical", 1);
            Vector3 start = avatar.transform.position;
            EngineHost.Frames(30);

            Vector3 look = Camera.main.transform.forward;
            Vector3 flown = avatar.transform.position - start;
            Assert.Equal(0.5f, look.y, 2);
            // Flight follows the whole look, pitch included, so the direction moved equals the
            // camera's forward, and gravity must be off while flying.
            AssertNear(look, flown.normalized);
            Assert.True(flown.magnitude > 1, "flew " + flown);
            Assert.False(avatar.GetComponent<Rigidbody>().useGravity);
        }

        [Fact]
        public void AThirdPersonAvatarTurnsWithTheDraggedMouseAndMovesAndRises()
        {
            GameObject avatar = EnterAsThirdPerson();
            Vector3 start = avatar.transform.position;
            // The expected yaw is the start plus 90; the modulo at the assert brings it into the
            // 0–360 range of eulerAngles, e.g. a start of 300 gives 390 % 360 = 30.
            float yaw = avatar.transform.eulerAngles.y + 90;

            // With Fire3 held as a drag, Mouse X at 90 turns the third-person avatar by 90 degrees
            // in one frame, one degree per unit.
            Input.SetButton("Fire3", true);
            Input.SetAxis("Mouse X", 90);
            EngineHost.Frame();
            Input.SetButton("Fire3", false);
            Input.SetAxis("Mouse X", 0);
            Input.SetAxis("Vertical", 1);
            Input.SetAxis("Elevation", 1);
            EngineHost.Frames(30);

            Assert.Equal(yaw % 360, avatar.transform.eulerAngles.y, 2);
            // Thirty frames of Vertical and Elevation move it 2 forward along the new yaw and 2
            // up, so the expected point is the start plus (0, 2, 2) turned by that yaw.
            AssertNear(start + Quaternion.Euler(0, yaw, 0) * new Vector3(0, 2, 2), avatar.transform.position);
        }

        [Fact]
        public void AHeadsetTurnsAFirstPersonAvatarAndItsRigSitsTheHeadOnTheHeadBone()
        {
            GameObject avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=MobileVR");
            // The headset pose has a local height of 0.2 and a yaw of 90; the avatar takes the
            // headset's yaw.
            InputTracking.SetLocalPose(VRNode.Head, new Vector3(0, 0.2f, 0), Quaternion.Euler(0, 90, 0));
            EngineHost.Frame();

            Assert.Equal(90, avatar.transform.eulerAngles.y, 2);
            Transform rig = Object.FindObjectOfType<VALNODEXCameraDive>().transform;
            // The dive rig sits so that the rig plus the 0.2 head offset lands on the head bone:
            // rig position = bone position − (0, 0.2, 0).
            AssertNear(avatar.GetComponent<VALNODEXActorController1P>().BoneCamera.position - new Vector3(0, 0.2f, 0), rig.position);
        }

        [Fact]
        public void AViveAvatarMovesAlongTheTriggeredHandAndIsPlacedUnderTheHeadset()
        {
            GameObject avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=Vive");
            VALNODEXHand left = VALNODEXPlayer.Instance.LeftHand;

            // The left hand points along world +X; a full trigger axis must drive the avatar at 10
            // units per second that way, with vertical velocity ignored.
            left.transform.rotation = Quaternion.Euler(0, 90, 0);
            left.Inputs[EVRButtonId.k_EButton_Axis1].SingleAxis = 1;
            EngineHost.Frames(2);
            Vector3 velocity = avatar.GetComponent<Rigidbody>().velocity;
            AssertNear(new Vector3(10, 0, 0), new Vector3(velocity.x, 0, velocity.z));

            left.Inputs[EVRButtonId.k_EButton_Axis1].SingleAxis = 0;
            // The headset is moved off the rig centre by (0.5, 1.7, −0.3); SetActorPosition must
            // then shift the avatar so the camera, not the rig origin, stands over spawn point 3,
            // compared in X and Z only.
            VALNODEXPlayer.Instance.Head.transform.localPosition = new Vector3(0.5f, 1.7f, -0.3f);
            EngineHost.Frame();
            avatar.GetComponent<VALNODEXActorController>().SetActorPosition(Scenes.SpawnPoints[3]);

            Vector3 head = Camera.main.transform.position;
            AssertNear(Scenes.SpawnPoints[3], new Vector3(head.x, Scenes.SpawnPoints[3].y, head.z));

            // Flying, an avatar that may not move (as in a 360 view) stays where it is.
            avatar.GetComponent<VALNODEXActorController>().FlyMode = true;
            avatar.GetComponent<VALNODEXActorController>().CanMove = false;
            // With CanMove off, the same full trigger must leave the speed under 0.1.
            left.Inputs[EVRButtonId.k_EButton_Axis1].SingleAxis = 1;
            EngineHost.Frames(2);
            Assert.True(avatar.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
        }

        [Fact]
        public void AnotherUsersAvatarShowsItsNameToTheCameraAndLooksWhereItsUserLooks()
        {
            GameObject mine = EnterAsThirdPerson();
            // A remote player on the fake server owns the second actor, which is instantiated at
            // (5, 0, 20).
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            GameObject other = PhotonServer.InstantiateAs(bob, "Actors/ActorBase3P", new Vector3(5, 0, 20), Quaternion.identity);
            EngineHost.Frames(2);

            Transform label = other.transform.Find("ActorName");
            Assert.Equal("bob", label.GetComponent<Text>().text);
            // A dot product above 0.999 between the label's forward and the direction to the
            // camera means the label faces the camera within about 2.5 degrees.
            Assert.True(Vector3.Dot(label.forward, (Camera.main.transform.position - label.position).normalized) > 0.999f);
            Assert.False(mine.transform.Find("ActorName").gameObject.activeSelf);

            // The stream carries a float and a look offset before position and rotation; the
            // animator must aim at that offset added to the DummyLookAt child's position, at full
            // weight.
            PhotonServer.SendSerializedData(other.GetComponent<PhotonView>(), 20f, new Vector3(0, 1.6f, 0.5f), other.transform.position, other.transform.rotation);
            EngineHost.Frames(2);
            Animator animator = other.GetComponent<Animator>();
            AssertNear(new Vector3(0, 1.6f, 0.5f) + other.transform.Find("DummyLookAt").position, animator.lookAtPosition);
            Assert.Equal(1, animator.lookAtWeight);
        }

        [Fact]
        public void AvatarsAreSeenWhereTheirUsersMoveThem()
        {
            GameObject mine = EnterAsThirdPerson();
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            GameObject other = PhotonServer.InstantiateAs(bob, "Actors/ActorBaseVive1P", new Vector3(5, 0, 20), Quaternion.identity);
            EngineHost.Frame();

            // Bob's body is where he stands in his room, under his headset.
            Vector3 there = new Vector3(-4, 0, 12), standing = new Vector3(1, 0, 2);
            Quaternion turned = Quaternion.Euler(0, 90, 0);
            // The Vive actor's stream adds the room position and rotation; the body lands at the
            // rig position plus the room offset turned by the rig rotation: (−4, 0, 12) + (2, 0,
            // −1) = (−2, 0, 11).
            PhotonServer.SendSerializedData(other.GetComponent<PhotonView>(), 0f, Vector3.zero, there, turned, standing, turned);
            EngineHost.Frame();
            AssertNear(there, other.transform.position);
            Assert.Equal(turned, other.transform.rotation);
            Transform body = other.GetComponent<VALNODEXActorController>().ActorAvatar;
            AssertNear(there + turned * standing, body.position);
            // His name label hangs over his body.
            Transform label = other.GetComponentInChildren<FaceToOwnerActor>().transform;
            Assert.Equal("bob", label.GetComponent<Text>().text);
            // Only X and Z must match the body; the label's height is left free.
            AssertNear(new Vector3(body.position.x, label.position.y, body.position.z), label.position);

            // The user walks: the others are sent where the avatar is.
            Vector3 start = mine.transform.position;
            Input.SetAxis("Vertical", 1);
            EngineHost.Frames(30);
            Input.SetAxis("Vertical", 0);
            EngineHost.Frames(2);
            // The data the local view last sent has the order used above, so index 2 is the
            // position.
            object[] sent = PhotonServer.LastSerializedData(mine.GetComponent<PhotonView>());
            Assert.True(Vector3.Distance(start, mine.transform.position) > 1);
            Assert.Equal(mine.transform.position, (Vector3)sent[2]);
            // No exception may have been logged during any of the frames run.
            Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception: "));
        }

        [Fact]
        public void TheLogoOfTheSignInIsWornOnTheAvatar()
        {
            // A fixed byte table is copied into a 24-byte array and written as logo.png; its file
            // URI is what custom authentication returns under AvatarLogo.
            string logo = Path.Combine(Root, "logo.png");
            byte[] png = new byte[24];
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 4, 0, 0, 0, 2 }.CopyTo(png, 0);
            File.WriteAllBytes(logo, png);
            PhotonServer.AcceptCustomAuthentication(new Dictionary<string, object> { { "AvatarLogo", new System.Uri(logo).AbsoluteUri } });
            // A two-line account file in the persistent data path and a third-person desktop ini
            // are written before the home scene starts.
            File.WriteAllLines(Path.Combine(EngineHost.PersistentDataPath, "NuSet.con"), new[] { "alice", "secret1" });
            File.WriteAllLines(IniPath, new[] { "ActorType=ThirdPerson", "ViewerType=DesktopClassic" });
            StartHome(false);
            // The second metaverse in the list is picked, then joined.
            Scenes.Click(Object.FindObjectOfType<MetaverseList>().grid.GetComponentsInChildren<MetaverseListCell>()[1].cellMetaverseSelect);
            EngineHost.Frames(2);
            Scenes.Click(Object.FindObjectOfType<MetaverseInfos>().btnJoin);
            EngineHost.Frames(6);

            // The avatar is found by view ID: player ID × 1000 + 1, e.g. player 1 gives view 1001.
            GameObject avatar = PhotonView.Find(PhotonNetwork.player.ID * 1000 + 1).gameObject;
            SkinnedMeshRenderer body = avatar.GetComponentInChildren<SkinnedMeshRenderer>();
            // The logo loads asynchronously, so each try sleeps 10 ms and runs a frame until
            // material slot 1 is no longer the Badge material, giving up after 200 tries.
            for (int i = 0; i < 200 && body.sharedMaterials[1].name == "Badge"; i++)
            {
                Thread.Sleep(10);
                EngineHost.Frame();
            }
            Material worn = body.sharedMaterials[1];
            // The material worn is named from AvatarLogo, has the multiply detail keyword on, and
            // uses the 4-pixel-wide logo as its detail albedo map.
            Assert.StartsWith("AvatarLogo", worn.name);
            Assert.True(worn.IsKeywordEnabled("_DETAIL_MULX2"));
            Assert.Equal(4, worn.GetTexture("_DetailAlbedoMap").width);
        }
    }
}
