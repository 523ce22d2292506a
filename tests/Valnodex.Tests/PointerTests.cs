/*
 * Exercises the shared pointer, a SelectorStateMachine under the avatar, by placing the mouse over
 * world points, pressing Selection2L and stepping frames. The tests then read the pointer's
 * ActionState, material and renderer, and the networked state of what it touches. Enter puts a
 * remote player in the room before the local third-person user arrives, so the world's objects
 * start owned by that player and taking one must move ownership. PhotonServer lets the tests read
 * what a view last serialized, send data or RPCs as another player, and spawn objects they own.
 * This checks both what the local pointer sends and how a remote pointer is drawn.
 */
using LE_LevelEditor.Core;
using UnityEngine;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // The shared pointer, through the mouse: hover, take, carry and kick the world's crate, select its level editor
    // object, see the others' pointers.
    public class PointerTests : EngineTest
    {
        /// <summary>
        /// Set by Enter or directly by a test. Looks reads through it, so it must be set before
        /// Looks is used.
        /// </summary>
        SelectorStateMachine pointer;
        /// <summary>
        /// The remote player who is in the room first. Its ownership of the world's objects is what
        /// the take checks change.
        /// </summary>
        PhotonPlayer bob;

        // A third-person desktop user joins bob in the workshop: bob, there first, holds the world's objects.
        void Enter()
        {
            // Added before the local user enters, so the local user joins a room that remote
            // player already holds.
            bob = PhotonServer.AddRemotePlayer("bob", "Mekanisk");
            pointer = EnterAsThirdPerson().GetComponentInChildren<SelectorStateMachine>();
        }

        /// <summary>
        /// Projects a world point to the screen and puts the mouse there. Two frames let the
        /// pointer's hover state catch up. The screen position is returned so a test can rebuild
        /// the same mouse ray.
        /// </summary>
        static Vector3 MouseOver(Vector3 position)
        {
            Vector3 mouse = Camera.main.WorldToScreenPoint(position);
            Input.SetMousePosition(mouse);
            EngineHost.Frames(2);
            return mouse;
        }

        /// <summary>
        /// Each call sets the button and runs one frame, so a click takes two calls: one frame down
        /// and one frame up.
        /// </summary>
        static void Sel2(bool pressed)
        {
            Input.SetButton("Selection2L", pressed);
            EngineHost.Frame();
        }

        /// <summary>
        /// The state machine shows its state by swapping this shared material. The tests compare it
        /// by reference with the material fields the pointer exposes.
        /// </summary>
        Material Looks
        {
            get { return pointer.GetComponent<Renderer>().sharedMaterial; }
        }

        [Fact]
        public void TheMouseTakesCarriesAndKicksTheCrate()
        {
            Enter();
            Rigidbody crate = GameObject.Find("Crate").GetComponent<Rigidbody>();
            PhotonView view = crate.GetComponent<PhotonView>();
            Vector3 mouse = MouseOver(crate.transform.position + new Vector3(0, 0.3f, 0));
            // Before being taken, the crate owned by the remote player is kinematic.
            Assert.True(crate.isKinematic);
            Assert.Equal(SelectorState.OverDragObject, pointer.ActionState);
            Assert.Same(pointer.selectorFreeMove, Looks);
            Assert.True(pointer.GetComponent<Renderer>().enabled);
            // The pointer sits on the mouse ray, in front of the crate.
            Ray ray = Camera.main.ScreenPointToRay(mouse);
            // The ray direction has unit length, so the length of its cross product with the
            // offset to the pointer is the pointer's distance from the ray. Under 0.01 means the
            // pointer is on the ray.
            Assert.True(Vector3.Cross(ray.direction, pointer.transform.position - ray.origin).magnitude < 0.01f);
            // The pointer must be between 0.3 and 1.2 from the crate's centre: near the crate, not
            // at its centre and not far off.
            Assert.InRange(Vector3.Distance(pointer.transform.position, crate.transform.position), 0.3f, 1.2f);

            // A full click takes the crate. Ownership moves to the local user, the pointer enters
            // FreeMove, the crate becomes a child of the pointer, and its PhotonView is disabled
            // while carried.
            Sel2(true);
            Sel2(false);
            Assert.True(view.isMine);
            Assert.Equal(SelectorState.FreeMove, pointer.ActionState);
            Assert.Same(pointer.transform, crate.transform.parent);
            Assert.False(view.enabled);

            // Moving the mouse up carries the crate up along with the pointer.
            Vector3 start = crate.transform.position;
            // Ten steps of 10 pixels, one frame each, raise the mouse 100 pixels so the pointer
            // follows continuously.
            for (int i = 1; i <= 10; i++)
            {
                Input.SetMousePosition(mouse + new Vector3(0, 10 * i, 0));
                EngineHost.Frame();
            }
            // How far the crate rises depends on the camera's projection, so only a range is
            // checked.
            Assert.InRange(crate.transform.position.y - start.y, 0.5f, 1.2f);
            Assert.Same(pointer.transform, crate.transform.parent);
            Assert.True(crate.isKinematic);

            // Sel2 again kicks it along the pointer: ten impulses of 20, the crate free and still the user's.
            Sel2(true);
            Sel2(false);
            // The nine extra frames plus the release's frame make ten. The expected velocity is
            // the pointer's forward times 200, ten times 20. Only x and z are compared, to two
            // decimals, because gravity also acts on y.
            EngineHost.Frames(9);
            Assert.Null(crate.transform.parent);
            Assert.True(view.enabled && view.isMine);
            Assert.False(crate.isKinematic);
            Vector3 kick = pointer.transform.forward * 200;
            Assert.Equal(kick.x, crate.velocity.x, 2);
            Assert.Equal(kick.z, crate.velocity.z, 2);

            // The others see it where the kick takes it.
            EngineHost.Frames(5);
            // Five more frames carry the crate over 5 units from where it started. The first item
            // the view last serialized must be the crate's current position.
            Assert.True(Vector3.Distance(start, crate.transform.position) > 5);
            Assert.Equal(crate.transform.position, (Vector3)PhotonServer.LastSerializedData(view)[0]);

            // Dragged, the user's crate stays frozen.
            PhotonServer.RpcAs(bob, view, "SetIsDragging", PhotonTargets.All, true);
            // SetIsDragging sent to all as an RPC from the remote player freezes the crate even
            // though the local user owns it: kinematic, with gravity off.
            EngineHost.Frames(2);
            Assert.True(crate.isKinematic && !crate.useGravity);
        }

        // A first-person desktop user turns the view to the crate with the mouse: the pointer lies where the gaze meets
        // the crate, and a kick sends it along the view.
        [Fact]
        public void AFirstPersonUsersPointerLiesOnTheGazeAndKicksAlongTheView()
        {
            // The first-person desktop options replace EnterAsThirdPerson. Thirty frames run
            // before the camera is read.
            pointer = EnterWorkshop("ActorType=FirstPerson", "ViewerType=DesktopClassic").GetComponentInChildren<SelectorStateMachine>();
            Rigidbody crate = GameObject.Find("Crate").GetComponent<Rigidbody>();
            EngineHost.Frames(30);
            Transform eye = Camera.main.transform;
            Vector3 look = crate.transform.position + new Vector3(0, 0.3f, 0) - eye.position;
            // The view turns five degrees for each unit of the mouse's axes.
            Input.SetAxis("Mouse X", System.MathF.Atan2(look.x, look.z) * 36 / System.MathF.PI);
            // Atan2 of x over z is the yaw to the target in radians, and Asin of y over the length
            // is the pitch. Multiplying by 36/π gives the angle in degrees divided by five, so a
            // yaw of π/4 (45 degrees) becomes an axis value of 9.
            Input.SetAxis("Mouse Y", System.MathF.Asin(look.y / look.magnitude) * 36 / System.MathF.PI);
            // The axes hold their values for one frame and are then zeroed, so the turn is applied
            // once.
            EngineHost.Frame();
            Input.SetAxis("Mouse X", 0);
            Input.SetAxis("Mouse Y", 0);
            EngineHost.Frames(2);
            RaycastHit hit;
            // The camera's forward ray must now hit the crate. The pointer must then lie within 5
            // cm of that hit point.
            Assert.True(Physics.Raycast(eye.position, eye.forward, out hit) && hit.collider.gameObject == crate.gameObject);
            Assert.True(Vector3.Distance(hit.point, pointer.transform.position) < 0.05f, pointer.transform.position + " is off the gaze's hit " + hit.point);

            // The first click takes the crate and the second kicks it along the view.
            Sel2(true);
            Sel2(false);
            Assert.Equal(SelectorState.FreeMove, pointer.ActionState);
            Sel2(true);
            Sel2(false);
            EngineHost.Frames(9);
            // The expected velocity is the view's forward times 200, on x and z only.
            Assert.Equal(eye.forward.x * 200, crate.velocity.x, 2);
            Assert.Equal(eye.forward.z * 200, crate.velocity.z, 2);
        }

        [Fact]
        public void AViveUsersBeamRunsFromTheHandToThePointer()
        {
            GameObject avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=Vive");
            pointer = avatar.GetComponentInChildren<SelectorStateMachine>();
            Transform hand = NewtonVR.VALNODEXPlayer.Instance.RightHand.transform;
            // The right hand is turned toward the crate so the beam has something to point at.
            hand.rotation = Quaternion.LookRotation(GameObject.Find("Crate").transform.position - hand.position);
            EngineHost.Frames(3);

            LineRenderer beam = avatar.GetComponentInChildren<LineRenderer>(true);
            // The beam's first point must be on the hand within 1e-4 and its second exactly on the
            // pointer. The segment must lie within one degree of the hand's forward.
            Assert.True(Vector3.Distance(hand.position, beam.GetPosition(0)) < 1e-4f, beam.GetPosition(0) + " is off the hand " + hand.position);
            Assert.Equal(pointer.transform.position, beam.GetPosition(1));
            Assert.True(Vector3.Angle(hand.forward, beam.GetPosition(1) - beam.GetPosition(0)) < 1);

            // The others' copy of the avatar, given what its views send, shows the beam from the hand and the pointer.
            GameObject copy = PhotonServer.InstantiateAs(PhotonServer.AddRemotePlayer("bob", "Mekanisk"), "Actors/ActorBaseVive1P", Vector3.zero, Quaternion.identity);
            // Views are paired by index, which relies on both avatars listing their PhotonViews in
            // the same order. Each copy then receives what its local counterpart last serialized.
            PhotonView[] views = avatar.GetComponentsInChildren<PhotonView>();
            PhotonView[] copies = copy.GetComponentsInChildren<PhotonView>();
            for (int i = 0; i < views.Length; i++)
            {
                PhotonServer.SendSerializedData(copies[i], PhotonServer.LastSerializedData(views[i]));
            }
            EngineHost.Frame();
            Assert.True(Vector3.Distance(hand.position, copy.GetComponentInChildren<LineRenderer>(true).GetPosition(0)) < 1e-4f);
            Assert.True(copy.GetComponentInChildren<SelectorStateMachine>().GetComponent<Renderer>().enabled);
        }

        [Fact]
        public void TheMouseSelectsTheLevelEditorObjectAndTakesIt()
        {
            Enter();
            GameObject datasheet = GameObject.Find("Datasheet");
            Animator animator = pointer.GetComponent<Animator>();
            // Datasheet is a level editor object, so hovering it gives OverDesignObject and that
            // state's material.
            MouseOver(datasheet.transform.position);
            Assert.Equal(SelectorState.OverDesignObject, pointer.ActionState);
            Assert.Same(pointer.selectorOverDesignObject, Looks);

            // A click both takes the object and selects it: ownership, SelectedObject and the
            // animator's IsMineSelectedObject flag all follow.
            Sel2(true);
            Sel2(false);
            Assert.True(datasheet.GetComponent<PhotonView>().isMine);
            Assert.Same(datasheet, pointer.SelectedObject);
            Assert.True(animator.GetBool("IsMineSelectedObject"));

            // The object's edit mode reaches the animator as an integer parameter after one frame.
            datasheet.GetComponent<LE_Object>().EditMode = LE_EditMode.Move;
            EngineHost.Frame();
            Assert.Equal((int)LE_EditMode.Move, animator.GetInteger("SelectedObjectEditMode"));

            // A level editor handle in front of it comes first.
            GameObject handle = Scenes.Node("Handle", null, typeof(BoxCollider));
            handle.layer = LayerMask.NameToLayer("DesignColliders");
            // The handle sits halfway between the camera and the datasheet on the DesignColliders
            // layer. The unmoved mouse ray hits it before the datasheet, so the pointer switches
            // to OverDesignHandle.
            handle.transform.position = Vector3.Lerp(Camera.main.transform.position, datasheet.transform.position, 0.5f);
            EngineHost.Frame();
            Assert.Equal(SelectorState.OverDesignHandle, pointer.ActionState);
            Assert.Same(pointer.selectorOverDesignHandle, Looks);
        }

        [Fact]
        public void OverAMenuThePointerHides()
        {
            Enter();
            // A screen canvas with a GraphicRaycaster and a 1200 by 600 image lies under the mouse
            // over the crate. The UI then takes precedence and the pointer's renderer is switched
            // off.
            Transform canvas = Scenes.Node("Menu", null, typeof(RectTransform), typeof(Canvas), typeof(UnityEngine.UI.GraphicRaycaster)).transform;
            GameObject menu = Scenes.UI<UnityEngine.UI.Image>("Page", canvas).gameObject;
            menu.GetComponent<RectTransform>().sizeDelta = new Vector2(1200, 600);
            MouseOver(GameObject.Find("Crate").transform.position);
            Assert.Equal(SelectorState.OverUI, pointer.ActionState);
            Assert.False(pointer.GetComponent<Renderer>().enabled);

            // Once the menu is deactivated, two frames restore the world hover and the visible
            // pointer.
            menu.SetActive(false);
            EngineHost.Frames(2);
            Assert.Equal(SelectorState.OverDragObject, pointer.ActionState);
            Assert.True(pointer.GetComponent<Renderer>().enabled);
        }

        [Fact]
        public void AnotherUsersPointerShowsWhereItPointsItsStateAndItsButtons()
        {
            Enter();
            // The remote player's third-person avatar, placed at x 3, brings a second pointer that
            // the local client only receives.
            GameObject avatar = PhotonServer.InstantiateAs(bob, "Actors/ActorBase3P", new Vector3(3, 0, 0), Quaternion.identity);
            SelectorStateMachine other = avatar.GetComponentInChildren<SelectorStateMachine>();
            EngineHost.Frame();
            // The local pointer's position is the first item its view serializes.
            Assert.Equal(pointer.transform.position, (Vector3)PhotonServer.LastSerializedData(pointer.photonView)[0]);

            // The remote pointer's data is a position followed by two widths. The first width
            // becomes the eyes beam's start width.
            PhotonServer.SendSerializedData(other.photonView, new Vector3(3, 0, 2), 0.05f, 0.025f);
            // SetSelectorState takes the state as an int and picks the matching material.
            // SetButtons with false, true drives the animator flags SelButton1L and SelButton2L,
            // in that order.
            PhotonServer.RpcAs(bob, other.photonView, "SetSelectorState", PhotonTargets.Others, (int)SelectorState.OverDesignObject);
            PhotonServer.RpcAs(bob, other.photonView, "SetButtons", PhotonTargets.Others, false, true);
            EngineHost.Frame();
            Assert.Equal(new Vector3(3, 0, 2), other.transform.position);
            Assert.True(other.GetComponent<Renderer>().enabled);
            Assert.Same(other.selectorOverDesignObject, other.GetComponent<Renderer>().sharedMaterial);
            Assert.Equal(0.05f, other._eyesBeam.startWidth);
            Assert.True(other.GetComponent<Animator>().GetBool("SelButton2L"));
            Assert.False(other.GetComponent<Animator>().GetBool("SelButton1L"));

            // Pointing at nothing, the owner's pointer is back at its origin: hidden.
            PhotonServer.SendSerializedData(other.photonView, new Vector3(3, 0, 0), 0.02f, 0.02f);
            // The sent position (3, 0, 0) equals the remote avatar's spawn point.
            EngineHost.Frame();
            Assert.False(other.GetComponent<Renderer>().enabled);
        }
    }
}
