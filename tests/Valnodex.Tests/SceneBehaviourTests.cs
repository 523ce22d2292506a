/*
 * Builds small scenes from the world's behaviour components, joins a Photon room, and moves
 * avatars or bodies through trigger zones to check the effects frame by frame. RoomTest holds the
 * shared steps. Scene objects are created before JoinRoom, as when a world loads. Networked
 * prefabs are registered on first use and spawned as local or remote. Avatars are moved by setting
 * their transform and running three frames. Most tests pair a local and a remote avatar because
 * some behaviours react to any player, others only to the local one or only on the master client.
 */
using System.Reflection;
using PrideRel;
using UnityEngine;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // A world's objects in a room: the scene's objects are built first, then the user joins, as a world loads.
    public abstract class RoomTest : EngineTest
    {
        /// <summary>
        /// Connects with game version "1", then joins or creates the Mekanisk room. Two frames
        /// after each call let the connection and the join finish before inRoom is checked. A
        /// remote player added to that room beforehand makes the local user a non-master client,
        /// which the robot test depends on.
        /// </summary>
        protected static void JoinRoom()
        {
            PhotonNetwork.ConnectUsingSettings("1");
            EngineHost.Frames(2);
            PhotonNetwork.JoinOrCreateRoom("Mekanisk", new RoomOptions(), TypedLobby.Default);
            EngineHost.Frames(2);
            Assert.True(PhotonNetwork.inRoom);
        }

        // A networked prefab registered once per test, made for its owner (local or remote).
        protected static GameObject Spawn(PhotonPlayer owner, string name, Vector3 position, params System.Type[] components)
        {
            // A null load means no prefab of that name is registered yet in this test. It is built
            // and registered once, so later spawns of the same name reuse it and ignore the
            // components they pass.
            if (Resources.Load(name) == null)
            {
                EngineHost.Build(() => EngineHost.RegisterPrefab(name, Scenes.Node(name, null, components)));
            }
            // Local owners go through PhotonNetwork.Instantiate in group 0. Remote owners go
            // through PhotonServer, so the object appears as created by that player.
            return owner.isLocal ? PhotonNetwork.Instantiate(name, position, Quaternion.identity, 0) : PhotonServer.InstantiateAs(owner, name, position, Quaternion.identity);
        }

        // A user's avatar: tagged Player, with its body and capsule.
        protected static GameObject Avatar(PhotonPlayer owner, Vector3 position)
        {
            // Unity reports trigger contacts only when a Rigidbody is involved, so the avatar's
            // body lets the zones' triggers see its capsule.
            GameObject avatar = Spawn(owner, "Avatar", position, typeof(PhotonView), typeof(Rigidbody), typeof(CapsuleCollider));
            avatar.tag = "Player";
            return avatar;
        }

        protected static T Zone<T>(string name, Vector3 size) where T : Component
        {
            // The behaviour under test sits on the same object as its trigger box, which is
            // centred on that object.
            GameObject zone = Scenes.Node(name, null, typeof(BoxCollider), typeof(T));
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = size;
            return zone.GetComponent<T>();
        }

        // The ground the world's bodies stand on: a slab 1 high, its top's centre at top.
        protected static void Ground(Vector3 top, float width)
        {
            GameObject ground = Scenes.Node("Ground", null, typeof(BoxCollider));
            ground.GetComponent<BoxCollider>().size = new Vector3(width, 1, width);
            // Lowering the slab by half its height puts its top face at top. For example, top y =
            // -1 gives a centre at -1.5 and a top face at -1.
            ground.transform.position = top + new Vector3(0, -0.5f, 0);
        }

        protected static void MoveTo(GameObject avatar, Vector3 position)
        {
            avatar.transform.position = position;
            // Three frames let physics register the move and run the trigger enter and exit
            // callbacks.
            EngineHost.Frames(3);
        }
    }

    // The world's behaviours: doors, lift, conveyor and its box pool, robot arm, boundary, sound and occlusion zones.
    public class SceneBehaviourTests : RoomTest
    {
        static void AssertRotation(Vector3 euler, Transform t)
        {
            // Rotations are compared by the angle between them, so equal orientations written with
            // different Euler angles, such as 0 and 360, still pass. The message shows the actual
            // Euler angles.
            Assert.True(Quaternion.Angle(Quaternion.Euler(euler), t.rotation) < 0.01f, t.eulerAngles.ToString());
        }

        [Fact]
        public void TheDoorOpensWhenAPlayerEntersAndClosesWhenHeLeaves()
        {
            DoorController controller = Zone<DoorController>("DoorZone", new Vector3(4, 4, 4));
            Transform door = Scenes.Node("Door", controller.transform).transform;
            controller.DoorObject = door.gameObject;
            Ground(new Vector3(0, -1, 0), 40);
            JoinRoom();
            GameObject avatar = Avatar(PhotonNetwork.player, new Vector3(0, 0, 10));
            GameObject theirs = Avatar(PhotonServer.AddRemotePlayer("bob"), new Vector3(0, 0, -10));

            // Both avatars step into the 4 unit zone from opposite sides. After 65 frames the door
            // stands at 90 degrees about y.
            MoveTo(avatar, new Vector3(0, 0, 1));
            MoveTo(theirs, new Vector3(0, 0, -1));
            EngineHost.Frames(65);
            AssertRotation(new Vector3(0, 90, 0), door);

            // The door stays open while bob is still inside.
            MoveTo(avatar, new Vector3(0, 0, 10));
            EngineHost.Frames(65);
            AssertRotation(new Vector3(0, 90, 0), door);
            MoveTo(theirs, new Vector3(0, 0, -10));
            EngineHost.Frames(65);
            // Only after the last player has left does the door swing back to zero.
            AssertRotation(Vector3.zero, door);
        }

        [Fact]
        public void TheLiftCarriesAPlayerBetweenItsLevelsUntilHeStepsOff()
        {
            // The shaft's trigger reaches from above the top level to below the bottom one.
            ElevatorSystem lift = Zone<ElevatorSystem>("Lift", new Vector3(4, 12, 4));
            // A centre of -3 with a height of 12 makes the trigger span y from -9 to 3. That
            // covers the top level at 0.95 and the bottom at -6.55.
            lift.GetComponent<BoxCollider>().center = new Vector3(0, -3, 0);
            lift.PauseDuration = 1;
            lift.ElevationDuration = 2;
            Scenes.Node("MobileFloor", lift.transform, typeof(PhotonView));
            // The ground beside the shaft is centred at x 7 and 6 wide, covering x 4 to 10. Its
            // top at -0.05 carries an avatar at 0.95.
            Ground(new Vector3(7, -0.05f, 0), 6);
            JoinRoom();
            // Bob steps on first and leaves the room while on the lift.
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            MoveTo(Avatar(bob, new Vector3(0, 0.95f, 10)), new Vector3(1, 0.95f, 0));
            GameObject avatar = Avatar(PhotonNetwork.player, new Vector3(0, 0.95f, 10));
            MoveTo(avatar, new Vector3(0, 0.95f, 0));
            // The remote player leaves the room while still riding. The local avatar, kinematic
            // while on the lift, must still be carried.
            PhotonServer.RemoveRemotePlayer(bob);
            Assert.True(avatar.GetComponent<Rigidbody>().isKinematic);

            // After 200 frames the avatar is 7.5 lower, at -6.55. A further 180 frames bring it
            // back to 0.95.
            EngineHost.Frames(200);
            Assert.Equal(-6.55f, avatar.transform.position.y, 3);
            EngineHost.Frames(180);
            Assert.Equal(0.95f, avatar.transform.position.y, 3);

            // At x 5 the avatar is outside the 4 wide shaft and on the ground. It becomes
            // non-kinematic and stays at 0.95 while the lift keeps cycling.
            MoveTo(avatar, new Vector3(5, 0.95f, 0));
            Assert.False(avatar.GetComponent<Rigidbody>().isKinematic);
            EngineHost.Frames(200);
            Assert.Equal(0.95f, avatar.transform.position.y, 3);
        }

        [Fact]
        public void TheConveyorPushesTheUsersOwnBodiesOnItAndLetsGoOfThoseThatLeave()
        {
            // The belt's trigger is 10 long on x, spanning -5 to 5. Its renderer needs three
            // materials because the third one's texture offset is scrolled.
            ConveyorController belt = Zone<ConveyorController>("Conveyor", new Vector3(10, 1, 2));
            MeshRenderer renderer = belt.gameObject.AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
            belt.gameObject.AddComponent<ConveyorTextureOffset>().rend = renderer;
            Ground(new Vector3(0, -0.5f, 0), 50);
            JoinRoom();
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            // The Box prefab is registered on the first Spawn only, so all five boxes share these
            // components.
            System.Type[] box = { typeof(PhotonView), typeof(Rigidbody), typeof(BoxCollider) };
            Rigidbody mine = Spawn(PhotonNetwork.player, "Box", Vector3.zero, box).GetComponent<Rigidbody>();
            Rigidbody theirs = Spawn(bob, "Box", new Vector3(2, 0, 0), box).GetComponent<Rigidbody>();
            Rigidbody gone = Spawn(PhotonNetwork.player, "Box", new Vector3(-2, 0, 0), box).GetComponent<Rigidbody>();
            Rigidbody held = Spawn(PhotonNetwork.player, "Box", new Vector3(-4, 0, 0), box).GetComponent<Rigidbody>();
            Rigidbody second = Spawn(PhotonNetwork.player, "Box", new Vector3(4, 0, 0), box).GetComponent<Rigidbody>();

            EngineHost.Frames(6);
            // After six frames the local user's box on the belt moves at -1 on x, while the remote
            // player's box is left alone.
            Assert.Equal(new Vector3(-1, 0, 0), mine.velocity);
            Assert.Equal(Vector3.zero, theirs.velocity);
            // The third material's offset on x equals Time.time times -0.5 at the moment of the
            // check.
            Assert.Equal(new Vector2(Time.time * -0.5f, 0), renderer.materials[2].GetTextureOffset("_MainTex"));

            // A box destroyed on the belt gives no exit; the boxes after it are still pushed.
            PhotonNetwork.Destroy(gone.gameObject);
            // The box is removed from the room while it is on the belt.
            EngineHost.Frame();
            // The box at x 4 is stopped, and three frames later the belt must have pushed it to -1
            // on x again.
            second.velocity = Vector3.zero;
            EngineHost.Frames(3);
            Assert.Equal(new Vector3(-1, 0, 0), second.velocity);

            // Two boxes leave in one step while a third is held (kinematic).
            held.isKinematic = true;
            // One box is teleported and another moved with MoveTo, so both leave the belt
            // together. The box at -4 stays on the belt but is kinematic. After six frames neither
            // box that left is pushed.
            second.transform.position = new Vector3(-20, 0, 0);
            MoveTo(mine.gameObject, new Vector3(20, 0, 0));
            mine.velocity = second.velocity = Vector3.zero;
            EngineHost.Frames(6);
            Assert.Equal(Vector3.zero, mine.velocity);
            Assert.Equal(Vector3.zero, second.velocity);
        }

        [Fact]
        public void TheMasterClientDropsAPooledBoxEveryIntervalOnEveryClient()
        {
            GameObject dropper = Scenes.Node("BoxDropper", null, typeof(PhotonView), typeof(PunSmartPoolBridge), typeof(BoxPoolController));
            dropper.transform.position = new Vector3(0, 3, 0);
            // The controller's pool field must point at the bridge on the same object.
            dropper.GetComponent<BoxPoolController>().pool = dropper.GetComponent<PunSmartPoolBridge>();
            Scenes.Register();
            Ground(Vector3.zero, 10);
            JoinRoom();
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");

            // The boxes fall from the dropper and pile up on the ground below it.
            EngineHost.Frames(170);
            // After 170 frames three unit boxes rest stacked on ground at y 0, with centres at
            // 0.5, 1.5 and 2.5. They are sorted by height so the order FindObjectsOfType returns
            // does not matter.
            Vector3[] boxes = System.Array.ConvertAll(Object.FindObjectsOfType<Rigidbody>(), b => b.transform.position);
            System.Array.Sort(boxes, (a, b) => a.y.CompareTo(b.y));
            Assert.Equal(new[] { new Vector3(0, 0.5f, 0), new Vector3(0, 1.5f, 0), new Vector3(0, 2.5f, 0) }, boxes);
            // Counts the RPC records received by the remote player that start with this prefix,
            // meaning PoolBridgeInstantiate for BoxPool. There must be exactly two.
            Assert.Equal(2, PhotonServer.RpcsReceivedBy(bob).FindAll(rpc => rpc.StartsWith("1:PoolBridgeInstantiate(BoxPool,")).Count);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnlyTheMasterClientRunsTheRobotArm(bool master)
        {
            RobotBrain robot = Scenes.Node("Robot", null, typeof(RobotBrain)).GetComponent<RobotBrain>();
            Transform axis = robot.transform;
            // Each node is made a child of the previous one, giving the path Base/Axis1/…/Axis5
            // under the robot.
            foreach (string name in new[] { "Base", "Axis1", "Axis2", "Axis3", "Axis4", "Axis5" })
            {
                axis = Scenes.Node(name, axis).transform;
            }
            if (!master)
            {
                // The remote player is placed in the room before the local join, so the local user
                // is not the master client.
                PhotonServer.AddRemotePlayer("bob", "Mekanisk");
            }
            JoinRoom();

            // After 62 frames the master client has turned Axis1 to 180 degrees about z. On a
            // non-master client it stays at rest.
            EngineHost.Frames(62);
            AssertRotation(master ? new Vector3(0, 0, 180) : Vector3.zero, robot.transform.Find("Base/Axis1"));
        }

        [Fact]
        public void TheBoundaryWallsEncloseTheAreaAtItsEdgesAboveTheGround()
        {
            MetaverseDelimiterController delimiter = Scenes.Node("Delimiter", null, typeof(MetaverseDelimiterController)).GetComponent<MetaverseDelimiterController>();
            // The editor builds the walls when the component is edited, and the scene keeps them.
            typeof(MetaverseDelimiterController).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(delimiter, null);

            // Rays are cast from (0, -9, 0) in the four horizontal directions and straight down.
            // The hit point's dot product with each direction is the distance along that axis: 25
            // for each wall and 10 downward, which places the floor at y -10.
            Vector3[] directions = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left, Vector3.down };
            float[] reach = System.Array.ConvertAll(directions, d =>
            {
                RaycastHit hit;
                Assert.True(Physics.Raycast(new Vector3(0, -9, 0), d, out hit));
                return Vector3.Dot(hit.point, d);
            });
            Assert.Equal(new float[] { 25, 25, 25, 25, 10 }, reach);
        }

        [Fact]
        public void ASoundZonePlaysWhileAPlayerIsInside()
        {
            SoundTrigger zone = Zone<SoundTrigger>("SoundZone", new Vector3(4, 4, 4));
            // The AudioSource played by the zone is a child of the zone.
            AudioSource sample = Scenes.Node("Sample", zone.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            JoinRoom();
            GameObject avatar = Avatar(PhotonNetwork.player, new Vector3(0, 0, 10));
            GameObject theirs = Avatar(PhotonServer.AddRemotePlayer("bob"), new Vector3(0, 0, -10));

            MoveTo(avatar, Vector3.zero);
            MoveTo(theirs, new Vector3(0, 0, -1));
            Assert.True(sample.isPlaying);
            // It plays on while bob is still inside.
            MoveTo(avatar, new Vector3(0, 0, 10));
            // The local avatar has left, and the sample still plays because the remote avatar is
            // inside.
            Assert.True(sample.isPlaying);
            MoveTo(theirs, new Vector3(0, 0, -10));
            // Playback stops only after the remote avatar leaves too.
            Assert.False(sample.isPlaying);
        }

        [Fact]
        public void AnOcclusionZoneOpensThePortalsOnTheSideTheLocalPlayerEntersFrom()
        {
            OcclusionPortalsController zone = Zone<OcclusionPortalsController>("OcclusionZone", new Vector3(4, 4, 4));
            zone.firstPortal = Scenes.Node("First", null, typeof(OcclusionPortal)).GetComponent<OcclusionPortal>();
            zone.secondPortal = Scenes.Node("Second", null, typeof(OcclusionPortal)).GetComponent<OcclusionPortal>();
            JoinRoom();
            GameObject mine = Avatar(PhotonNetwork.player, new Vector3(0, 0, 10));
            GameObject theirs = Avatar(PhotonServer.AddRemotePlayer("bob"), new Vector3(0, 0, -10));

            // The zone spans z -2 to 2. Ending inside at z -1 leaves the first portal closed and
            // the second open.
            MoveTo(mine, new Vector3(0, 0, -1));
            Assert.False(zone.firstPortal.open);
            Assert.True(zone.secondPortal.open);
            MoveTo(mine, new Vector3(0, 0, 10));
            // The avatar leaves and re-enters, ending at z 1. This reverses the portals, and the
            // remote avatar entering afterwards at z -1 changes nothing.
            MoveTo(mine, new Vector3(0, 0, 1));
            MoveTo(theirs, new Vector3(0, 0, -1));
            Assert.True(zone.firstPortal.open);
            Assert.False(zone.secondPortal.open);
        }

        [Fact]
        public void LeavingTheLevelZoneUpwardsShowsOnlyTheUpperLevel()
        {
            // The zone is 2 high, spanning y -1 to 1. Leaving it above or below decides which
            // portal opens and which level object is touched.
            LaZoneOcclusionPortalsController zone = Zone<LaZoneOcclusionPortalsController>("LevelZone", new Vector3(4, 2, 4));
            zone.upPortal = Scenes.Node("Up", null, typeof(OcclusionPortal)).GetComponent<OcclusionPortal>();
            zone.downPortal = Scenes.Node("Down", null, typeof(OcclusionPortal)).GetComponent<OcclusionPortal>();
            zone.Turbine = Scenes.Node("Turbine", null);
            zone.GrandChantier = Scenes.Node("GrandChantier", null);
            JoinRoom();
            GameObject avatar = Avatar(PhotonNetwork.player, Vector3.zero);
            // Three extra frames let the zone register the avatar, which starts inside, before it
            // leaves.
            EngineHost.Frames(3);

            // Leaving through the top to y 5 opens the up portal, closes the down one and
            // deactivates Turbine.
            MoveTo(avatar, new Vector3(0, 5, 0));
            Assert.True(zone.upPortal.open);
            Assert.False(zone.downPortal.open);
            Assert.False(zone.Turbine.activeSelf);

            // The avatar goes back inside first, so the move down to y -5 is a separate exit
            // through the bottom. That exit opens only the down portal and leaves GrandChantier
            // active.
            MoveTo(avatar, Vector3.zero);
            MoveTo(avatar, new Vector3(0, -5, 0));
            Assert.False(zone.upPortal.open);
            Assert.True(zone.downPortal.open);
            Assert.True(zone.GrandChantier.activeSelf);
        }
    }
}
