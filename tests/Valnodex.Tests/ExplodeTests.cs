using System;
using PrideRel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // J20: exploding a machine for every user. J21: showing, hiding and highlighting groups and parts.
    public class ExplodeTests : RoomTest
    {
        [Theory]
        [InlineData(typeof(ValnodexExplodeController), "ValnodexAdjustExplodeControllerCoeff")]
        [InlineData(typeof(ValnodexExplodeGroupController), "ValnodexAdjustExplodeControllerCoeff")]
        [InlineData(typeof(ExplodeHotte), "AdjustHotteExplodeCoeff")]
        [InlineData(typeof(ExplodeMode), "AdjustExplodeCoeff")]
        public void TheScrollbarSpreadsThePartsForEveryUserAndZeroPutsThemBack(Type type, string rpc)
        {
            // A machine standing in the workshop, its explode scrollbar wired to the controller.
            GameObject machine = Scenes.Node("Machine", null, typeof(PhotonView), type);
            machine.transform.position = new Vector3(5, 0, 3);
            Transform cover = Scenes.Node("Cover", machine.transform).transform;
            cover.localPosition = new Vector3(2, 0, 0);
            Transform motor = Scenes.Node("Motor", machine.transform).transform;
            motor.localPosition = new Vector3(0, 1, -1);
            Component controller = machine.GetComponent(type);
            if (controller is ValnodexExplodeGroupController)
            {
                ((ValnodexExplodeGroupController)controller).TransToExplode = new[] { cover, motor };
            }
            Scrollbar bar = Scenes.UI<Scrollbar>("ExplodeBar", null);
            Scenes.Set(controller, "scrollbarExplode", bar);
            bar.onValueChanged.AddListener((UnityAction<float>)Delegate.CreateDelegate(typeof(UnityAction<float>), controller, "setExplodeCoeff"));
            JoinRoom();
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            int view = machine.GetComponent<PhotonView>().viewID;

            bar.value = 0.5f;
            EngineHost.Frame();
            Assert.Equal(new Vector3(3, 0, 0), cover.localPosition);
            Assert.Equal(new Vector3(0, 1.5f, -1.5f), motor.localPosition);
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
            JoinRoom();
            Assert.True(toggle.isOn);
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");

            toggle.isOn = false;
            Assert.All(controller.TargetObjects, o => Assert.False(o.activeSelf));
            Assert.Equal("Status Non visible", label.text);
            Assert.Equal("1:RpcToggleVisibilityGroup(False)", PhotonServer.RpcsReceivedBy(bob)[^1]);
            Assert.Equal("1:RpcToggleVisibilityGroup(False)", PhotonServer.RpcsReceivedBy(PhotonServer.AddRemotePlayer("carol"))[^1]);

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
            Material original = new Material((Shader)null);
            original.color = Color.white;
            part.GetComponent<MeshRenderer>().sharedMaterial = original;
            ValnodexMeshAttributsController controller = Scenes.Node("ValveAttributs", null, typeof(ValnodexMeshAttributsController)).GetComponent<ValnodexMeshAttributsController>();
            controller.Mesh = part;
            controller.AttribColor = true;
            EngineHost.Frame();

            controller.OnToggleState(true);
            Assert.Equal(Color.red, part.GetComponent<MeshRenderer>().sharedMaterial.color);
            Assert.Equal(Color.white, original.color);
            controller.OnToggleState(false);
            Assert.Same(original, part.GetComponent<MeshRenderer>().sharedMaterial);
        }
    }
}
