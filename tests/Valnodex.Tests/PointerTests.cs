using UnityEngine;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // J18: the shared pointer: hover, take, carry and kick a networked object, see the others' pointers.
    public class PointerTests : EngineTest
    {
        SelectorStateMachine pointer;
        Animator animator;

        // A third-person desktop user in the workshop, the pointer's controller states given.
        void Enter()
        {
            GameObject avatar = EnterAsThirdPerson();
            pointer = avatar.GetComponentInChildren<SelectorStateMachine>();
            animator = Scenes.PointerStates(avatar);
        }

        // The controller follows the state the pointer names.
        void Follow()
        {
            animator.EnterState(((SelectorState)animator.GetInteger("SelectorState")).ToString());
        }

        // A networked thing with this tag that another user owns, under the mouse.
        GameObject Thing(string tag, PhotonPlayer owner, params System.Type[] components)
        {
            GameObject thing = Scenes.Node(tag, null, components);
            thing.tag = tag;
            PhotonView view = thing.GetComponent<PhotonView>();
            view.ownerId = owner.ID;
            view.ownershipTransfer = OwnershipOption.Takeover;
            Transform cam = Camera.main.transform;
            thing.transform.position = cam.position + cam.forward * 5;
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(thing.transform.position));
            return thing;
        }

        Rigidbody Box(PhotonPlayer owner)
        {
            return Thing(Tags.canDrag, owner, typeof(BoxCollider), typeof(Rigidbody), typeof(PhotonView), typeof(CanDragNetwork)).GetComponent<Rigidbody>();
        }

        [Fact]
        public void ThePointerTakesCarriesAndKicksADraggableObject()
        {
            Enter();
            Rigidbody box = Box(PhotonServer.AddRemotePlayer("bob"));
            EngineHost.Frames(2);
            Assert.Equal(SelectorState.OverDragObject, pointer.ActionState);
            Assert.True(pointer.GetComponent<Renderer>().enabled);
            Assert.True(box.isKinematic);
            Follow();
            Input.SetButton("Selection2L", true);
            EngineHost.Frames(2);
            Assert.Equal(PhotonNetwork.player.ID, box.GetComponent<PhotonView>().ownerId);
            Assert.Same(box.gameObject, pointer.SelectedObject);
            Assert.True(animator.GetBool("IsMineSelectedObject"));
            Assert.False(box.isKinematic);

            // Held over the owned box, the controller goes to FreeMove: from its first update the box rides on the pointer.
            animator.EnterState("FreeMove");
            EngineHost.Frame();
            Assert.Equal(SelectorState.FreeMove, pointer.ActionState);
            Assert.Same(pointer.transform, box.transform.parent);
            Assert.False(box.GetComponent<PhotonView>().enabled);
            Vector3 offset = box.transform.position - pointer.transform.position;
            pointer.GetComponentInParent<PrideRel.VALNODEXActorController>().SetActorPosition(new Vector3(5, 0, 5));
            EngineHost.Frames(2);
            Assert.Equal(SelectorState.FreeMove, pointer.ActionState);
            Assert.True(box.isKinematic);
            Assert.Equal(pointer.transform.position + offset, box.transform.position);

            // A second press kicks it away along the pointer.
            Input.SetButton("Selection2L", false);
            EngineHost.Frame();
            Input.SetButton("Selection2L", true);
            EngineHost.Frame();
            Assert.Equal(SelectorState.Kick, pointer.ActionState);
            Follow();
            Assert.Null(box.transform.parent);
            Assert.True(box.GetComponent<PhotonView>().enabled);
            EngineHost.Frames(12);
            // Gravity pulls it down meanwhile; along the (level) pointer it keeps the kick's whole speed.
            Assert.True(Vector3.Distance(pointer.transform.forward * 200f, new Vector3(box.velocity.x, 0, box.velocity.z)) < 0.01f);
        }

        [Fact]
        public void ThePointerSelectsADesignObjectAndTakesIt()
        {
            Enter();
            GameObject chair = Thing(Tags.canDesign, PhotonServer.AddRemotePlayer("bob"), typeof(BoxCollider), typeof(PhotonView), typeof(LE_LevelEditor.Core.LE_Object));
            EngineHost.Frames(2);
            Assert.Equal(SelectorState.OverDesignObject, pointer.ActionState);
            Follow();
            Input.SetButton("Selection2L", true);
            EngineHost.Frames(2);
            Assert.Equal(PhotonNetwork.player.ID, chair.GetComponent<PhotonView>().ownerId);
            Assert.Same(chair, pointer.SelectedObject);
            Assert.True(animator.GetBool("IsMineSelectedObject"));

            chair.GetComponent<LE_LevelEditor.Core.LE_Object>().EditMode = LE_LevelEditor.Core.LE_EditMode.Move;
            EngineHost.Frame();
            Assert.Equal((int)LE_LevelEditor.Core.LE_EditMode.Move, animator.GetInteger("SelectedObjectEditMode"));

            // A level editor handle in front of it comes first.
            GameObject handle = Scenes.Node("Handle", null, typeof(BoxCollider));
            handle.layer = LayerMask.NameToLayer("DesignColliders");
            handle.transform.position = Vector3.Lerp(Camera.main.transform.position, chair.transform.position, 0.5f);
            EngineHost.Frame();
            Assert.Equal(SelectorState.OverDesignHandle, pointer.ActionState);
        }

        [Fact]
        public void OverAMenuThePointerHides()
        {
            Enter();
            Transform canvas = Scenes.Node("Menu", null, typeof(RectTransform), typeof(Canvas), typeof(UnityEngine.UI.GraphicRaycaster)).transform;
            GameObject menu = Scenes.UI<UnityEngine.UI.Image>("Page", canvas).gameObject;
            menu.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
            Box(PhotonServer.AddRemotePlayer("bob"));
            EngineHost.Frames(2);
            Assert.Equal(SelectorState.OverUI, pointer.ActionState);
            Follow();
            Assert.False(pointer.GetComponent<Renderer>().enabled);

            menu.SetActive(false);
            EngineHost.Frames(2);
            Follow();
            Assert.Equal(SelectorState.OverDragObject, pointer.ActionState);
            Assert.True(pointer.GetComponent<Renderer>().enabled);
        }

        [Fact]
        public void AnotherUsersPointerShowsWhereItPointsAndItsButtons()
        {
            Enter();
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            GameObject avatar = PhotonServer.InstantiateAs(bob, "Actors/ActorBase3P", new Vector3(3, 0, 0), Quaternion.identity);
            SelectorStateMachine other = avatar.GetComponentInChildren<SelectorStateMachine>();
            EngineHost.Frame();
            Assert.Equal(pointer.transform.position, (Vector3)PhotonServer.LastSerializedData(pointer.photonView)[0]);

            PhotonServer.SendSerializedData(other.photonView, new Vector3(3, 0, 2), 0.05f, 0.025f);
            PhotonServer.RpcAs(bob, other.photonView, "SetButtons", PhotonTargets.Others, false, true);
            EngineHost.Frame();
            Assert.Equal(new Vector3(3, 0, 2), other.transform.position);
            Assert.True(other.GetComponent<Renderer>().enabled);
            Assert.Equal(0.05f, other._eyesBeam.startWidth);
            Assert.True(other.GetComponent<Animator>().GetBool("SelButton2L"));
            Assert.False(other.GetComponent<Animator>().GetBool("SelButton1L"));

            // Pointing at nothing, the owner's pointer is back at its origin: hidden.
            PhotonServer.SendSerializedData(other.photonView, new Vector3(3, 0, 0), 0.02f, 0.02f);
            EngineHost.Frame();
            Assert.False(other.GetComponent<Renderer>().enabled);
        }
    }
}
