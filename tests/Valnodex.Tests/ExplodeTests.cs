/*
 * Builds test machines from scene nodes and checks four explode controllers, group visibility and
 * part highlighting. Machine makes a networked node with three child parts at known offsets and a
 * scrollbar, which is set on the controller by field name and wired to the controller's
 * setExplodeCoeff. Machine also stores the parts and the bar in fields that the tests read
 * afterwards. A change of the bar's value moves the parts and sends an RPC to the other players,
 * and an RPC from a remote player sets the bar and the parts back.
 */
using System;
using PrideRel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // Exploding a machine for every user; showing, hiding and highlighting groups and parts.
    public class ExplodeTests : RoomTest
    {
        /// <summary>
        /// Assigned by each call to Machine and read by the test that follows.
        /// </summary>
        Transform cover, motor, shield;
        Scrollbar bar;

        // A machine standing in the workshop, its explode scrollbar (under the bar's parent) wired to the controller.
        GameObject Machine(Type type, Transform barParent)
        {
            // Each machine stands at (5, 0, 3) with a cover at (2, 0, 0), a motor at (0, 1, −1)
            // and a third part at (−2, 0, 0).
            GameObject machine = Scenes.Node("Machine", null, typeof(PhotonView), type);
            machine.transform.position = new Vector3(5, 0, 3);
            cover = Scenes.Node("Cover", machine.transform).transform;
            cover.localPosition = new Vector3(2, 0, 0);
            motor = Scenes.Node("Motor", machine.transform).transform;
            motor.localPosition = new Vector3(0, 1, -1);
            // A third part, bearing the cover's name for the controllers of all the parts, which keep each part's own position.
            shield = Scenes.Node(type == typeof(ValnodexExplodeGroupController) ? "Shield" : "Cover", machine.transform).transform;
            shield.localPosition = new Vector3(-2, 0, 0);
            Component controller = machine.GetComponent(type);
            if (controller is ValnodexExplodeGroupController)
            {
                ((ValnodexExplodeGroupController)controller).TransToExplode = new[] { cover, motor, shield };
            }
            bar = Scenes.UI<Scrollbar>("ExplodeBar", barParent);
            // The controller is known only as a Component of the given type, so its field is set
            // by name and the listener is bound to setExplodeCoeff by method name.
            Scenes.Set(controller, "scrollbarExplode", bar);
            bar.onValueChanged.AddListener((UnityAction<float>)Delegate.CreateDelegate(typeof(UnityAction<float>), controller, "setExplodeCoeff"));
            return machine;
        }

        [Theory]
        [InlineData(typeof(ValnodexExplodeController), "ValnodexAdjustExplodeControllerCoeff")]
        [InlineData(typeof(ValnodexExplodeGroupController), "ValnodexAdjustExplodeControllerCoeff")]
        [InlineData(typeof(ExplodeHotte), "AdjustHotteExplodeCoeff")]
        [InlineData(typeof(ExplodeMode), "AdjustExplodeCoeff")]
        public void TheScrollbarSpreadsThePartsForEveryUserAndZeroPutsThemBack(Type type, string rpc)
        {
            GameObject machine = Machine(type, null);
            JoinRoom();
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            int view = machine.GetComponent<PhotonView>().viewID;

            // At 0.5 each part moves to 1.5 times its rest offset: (2, 0, 0) becomes (3, 0, 0) and
            // (0, 1, −1) becomes (0, 1.5, −1.5); the machine stays put and the remote player
            // receives exactly one RPC carrying 0.5.
            bar.value = 0.5f;
            EngineHost.Frame();
            Assert.Equal(new Vector3(3, 0, 0), cover.localPosition);
            Assert.Equal(new Vector3(0, 1.5f, -1.5f), motor.localPosition);
            Assert.Equal(new Vector3(-3, 0, 0), shield.localPosition);
            Assert.Equal(new Vector3(5, 0, 3), machine.transform.position);
            Assert.Equal(new[] { view + ":" + rpc + "(0.5)" }, PhotonServer.RpcsReceivedBy(bob));

            // Bob drags his scrollbar back to 0.
            PhotonServer.RpcAs(bob, machine.GetComponent<PhotonView>(), rpc, PhotonTargets.Others, 0f);
            EngineHost.Frames(2);
            Assert.Equal(0f, bar.value);
            Assert.Equal(new Vector3(2, 0, 0), cover.localPosition);
            Assert.Equal(new Vector3(0, 1, -1), motor.localPosition);
            Assert.Single(PhotonServer.RpcsReceivedBy(bob));
        }

        // A desktop user presses the machine's explode bar, on a panel before the user, at its middle with the mouse and
        // drags it to three quarters.
        [Fact]
        public void AUserDragsTheExplodeBarWithTheMouseAndThePartsSpread()
        {
            EnterAsThirdPerson();
            Transform eye = Camera.main.transform;
            // A world-space canvas three units before the camera, facing the same way, scaled to
            // 1/100 so one UI unit is 0.01 world units.
            Transform panel = Scenes.Node("ExplodePanel", null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)).transform;
            panel.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            panel.position = eye.position + eye.forward * 3;
            panel.rotation = eye.rotation;
            panel.localScale = Vector3.one / 100;
            Machine(typeof(ValnodexExplodeController), panel);
            // An Image of 200 by 20 gives the bar a raycast target; its half width is 100, so x =
            // 50 in its local space is three quarters along.
            bar.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(200, 20);
            EngineHost.Frame();

            // Pressing at the centre sets 0.5 at once (cover at 3), and dragging to x = 50 brings
            // the value to 0.75 and the motor to 1.75 times its offset.
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(Centre(bar.transform)));
            Input.SetButton("Selection2L", true);
            EngineHost.Frame();
            Assert.Equal(new Vector3(3, 0, 0), cover.localPosition);
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(bar.transform.TransformPoint(new Vector3(50, 0, 0))));
            EngineHost.Frame();
            Input.SetButton("Selection2L", false);
            EngineHost.Frame();
            Assert.Equal(0.75f, bar.value, 3);
            Assert.Equal(new Vector3(0, 1.75f, -1.75f), motor.localPosition);
        }

        [Fact]
        public void AGroupToggledOffIsHiddenForEveryUserAndLateJoiners()
        {
            GameObject group = Scenes.Node("PumpGroup", null, typeof(PhotonView), typeof(ValnodexGroupVisibilityController));
            ValnodexGroupVisibilityController controller = group.GetComponent<ValnodexGroupVisibilityController>();
            Toggle toggle = Scenes.UI<Toggle>("PumpToggle", null);
            Text label = Scenes.UI<Text>("Label", toggle.transform);
            toggle.onValueChanged.AddListener(controller.OnToggleVisibilityGroup);
            controller.TargetObjects = new[] { Scenes.Node("Pump", null), Scenes.Node("Pipes", null) };
            controller.ToggleCommandes = new[] { toggle };
            controller.DefaultVisible = true;
            // Bob is in the room first: the user's joining shows the default without resetting the group for him.
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob", "Mekanisk");
            JoinRoom();
            Assert.True(toggle.isOn);
            Assert.Empty(PhotonServer.RpcsReceivedBy(bob));

            toggle.isOn = false;
            // Setting isOn runs the listener in the same call: the targets hide, the label changes
            // and an RPC goes out; a player added afterwards still receives it, and [^1] takes the
            // last RPC received.
            Assert.All(controller.TargetObjects, o => Assert.False(o.activeSelf));
            Assert.Equal("Status Non visible", label.text);
            Assert.Equal("1:RpcToggleVisibilityGroup(False)", PhotonServer.RpcsReceivedBy(bob)[^1]);
            Assert.Equal("1:RpcToggleVisibilityGroup(False)", PhotonServer.RpcsReceivedBy(PhotonServer.AddRemotePlayer("carol"))[^1]);

            // An AllBuffered RPC from the remote player carrying true shows the targets again and
            // turns the toggle and label back on after one frame.
            PhotonServer.RpcAs(bob, group.GetComponent<PhotonView>(), "RpcToggleVisibilityGroup", PhotonTargets.AllBuffered, true);
            EngineHost.Frame();
            Assert.All(controller.TargetObjects, o => Assert.True(o.activeSelf));
            Assert.True(toggle.isOn);
            Assert.Equal("Status Visible", label.text);
        }

        [Fact]
        public void AHighlightedPartTakesTheHighlightColourAndGetsItsMaterialBack()
        {
            GameObject part = Scenes.Node("Valve", null, typeof(MeshRenderer));
            // The material has no shader and is white; highlighting must put a red material on the
            // renderer while the original keeps its white colour.
            Material original = new Material((Shader)null);
            original.color = Color.white;
            part.GetComponent<MeshRenderer>().sharedMaterial = original;
            ValnodexMeshAttributsController controller = Scenes.Node("ValveAttributs", null, typeof(ValnodexMeshAttributsController)).GetComponent<ValnodexMeshAttributsController>();
            controller.Mesh = part;
            controller.AttribColor = true;
            controller.AttribVisibility = true;
            EngineHost.Frame();

            controller.OnToggleState(true);
            Assert.Equal(Color.red, part.GetComponent<MeshRenderer>().sharedMaterial.color);
            Assert.Equal(Color.white, original.color);
            // Turning the state off hides the part and gives the renderer back the very same
            // original material.
            controller.OnToggleState(false);
            Assert.False(part.activeSelf);
            Assert.Same(original, part.GetComponent<MeshRenderer>().sharedMaterial);
        }
    }
}
