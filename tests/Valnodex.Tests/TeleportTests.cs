using NewtonVR;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // J19: teleport: pads (instant, delayed, button), the viewpoint buttons, the VR teleporter.
    public class TeleportTests : EngineTest
    {
        GameObject avatar;

        TeleporterController Pad(string name)
        {
            avatar = avatar ?? EnterAsThirdPerson();
            return GameObject.Find(name).GetComponent<TeleporterController>();
        }

        // The engine's physics reports a body entering the pad's trigger.
        static void Enters(TeleporterController pad, GameObject body)
        {
            pad.SendMessage("OnTriggerEnter", body.GetComponent<Collider>());
        }

        static Vector3 Landing
        {
            get { return GameObject.Find("PadB").transform.position + new Vector3(0, 1, 0); }
        }

        [Fact]
        public void AnActorEnteringAnInstantPadLandsOnTheDestinationAndStaysThere()
        {
            TeleporterController pad = Pad("PadA");
            GameObject box = Scenes.Node("Box", null, typeof(BoxCollider));
            Enters(pad, box);
            EngineHost.Frame();
            Assert.Equal(Vector3.zero, box.transform.position);

            Enters(pad, avatar);
            EngineHost.Frame();
            Assert.Equal(Landing, avatar.transform.position);
            Assert.True(GameObject.Find("PadB").GetComponent<TeleporterController>().arrived);
        }

        [Fact]
        public void ADelayedPadWaitsItsDelay()
        {
            TeleporterController pad = Pad("PadDelayed");
            Vector3 start = avatar.transform.position;
            Enters(pad, avatar);
            EngineHost.Frames(2, 1f);
            Assert.Equal(start, avatar.transform.position);
            EngineHost.Frame(1f);
            Assert.Equal(Landing, avatar.transform.position);
        }

        [Fact]
        public void AButtonPadWaitsForThePointersSecondButton()
        {
            TeleporterController pad = Pad("PadButton");
            Vector3 start = avatar.transform.position;
            Enters(pad, avatar.GetComponentInChildren<SelectorStateMachine>().gameObject);
            EngineHost.Frames(3);
            Assert.Equal(start, avatar.transform.position);
            Input.SetButton("Selection2L", true);
            EngineHost.Frames(2);
            Assert.Equal(Landing, avatar.transform.position);
        }

        [Fact]
        public void AViewpointBoardsButtonClickedWithTheMouseMovesTheActorAndHidesThatViewpointsDepthBox()
        {
            Pad("PadA");
            TeleporterRenveza renveza = Object.FindObjectOfType<TeleporterRenveza>();
            // Standing by the first viewpoint, facing its board.
            Vector3 offset = new Vector3(1, 0, -2);
            avatar.transform.position = renveza._SpawnKid.transform.position + offset;
            avatar.transform.rotation = Quaternion.identity;
            EngineHost.Frame();
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(renveza._BtnLion_01.transform.position));
            Input.SetButton("Selection2L", true);
            EngineHost.Frame();
            Input.SetButton("Selection2L", false);
            EngineHost.Frame();

            Assert.Equal(renveza._SpawnLion.transform.position + offset, avatar.transform.position);
            Assert.True(renveza._DepthBoxKid.activeSelf);
            Assert.False(renveza._DepthBoxLion.activeSelf);
            Assert.True(renveza._DepthBoxFountain.activeSelf);
            Assert.Same(renveza._LionSelect, renveza._BtnLion_03.GetComponent<Image>().sprite);
            Assert.Same(renveza._Kid, renveza._BtnKid_02.GetComponent<Image>().sprite);
        }

        [Fact]
        public void TheVrTeleporterTakesTheActorAndWhatItHoldsToWhereTheHandPointsOnTheWorld()
        {
            Pad("PadA");
            // A VR rig whose right hand points down at the world's floor, holding a tool.
            VALNODEXPlayer player = Scenes.Node("VRPlayer", null, typeof(VALNODEXPlayer)).GetComponent<VALNODEXPlayer>();
            player.LeftHand = Scenes.Node("LeftHand", player.transform, typeof(VALNODEXHand)).GetComponent<VALNODEXHand>();
            player.RightHand = Scenes.Node("RightHand", player.transform, typeof(VALNODEXHand)).GetComponent<VALNODEXHand>();
            player.RightHand.transform.position = new Vector3(5, 3, 5);
            player.RightHand.transform.rotation = Quaternion.Euler(90, 0, 0);
            Transform tool = Scenes.Node("Tool", null, typeof(VALNODEXInteractable)).transform;
            player.RightHand.CurrentlyInteracting = tool.GetComponent<VALNODEXInteractable>();
            GameObject floor = Scenes.Node("Floor", null, typeof(BoxCollider));
            floor.layer = LayerMask.NameToLayer("World");
            floor.GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            floor.transform.position = new Vector3(0, -0.5f, 0);

            VALNODEXSelectorHand selector = new VALNODEXSelectorHand();
            selector.hand = player.RightHand;
            selector.SelectorGameObject = player.RightHand.gameObject;
            VALNODEXCanvasInputModule.Instance.RegisterSelector(selector);
            SelectorStateMachine pointer = avatar.GetComponentInChildren<SelectorStateMachine>();
            pointer.SelectorController = selector;
            pointer.gameObject.AddComponent<VALNODEXSelectorTeleporter>().ActorGameObject = avatar;
            EngineHost.Frame();
            player.RightHand.Inputs[EVRButtonId.k_EButton_Axis1].Press();
            EngineHost.Frames(2);

            Assert.Equal(new Vector3(5, 0.5f, 5), avatar.transform.position);
            Assert.Equal(player.RightHand.transform.position, tool.position);
        }
    }
}
