using UnityEngine;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // J19: teleport: pads (instant, delayed, button), the viewpoint buttons.
    public class TeleportTests : EngineTest
    {
        GameObject avatar;

        TeleporterController Pad(string name)
        {
            avatar = avatar ?? EnterWorkshop("ActorType=ThirdPerson", "ViewerType=DesktopClassic");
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
        public void AViewpointButtonMovesTheActorAndHidesThatViewpointsDepthBox()
        {
            Pad("PadA");
            TeleporterRenveza renveza = Object.FindObjectOfType<TeleporterRenveza>();
            Vector3 offset = new Vector3(1, 0, 2);
            avatar.transform.position = renveza._SpawnKid.transform.position + offset;
            Scenes.Click(renveza._BtnLion_01);
            EngineHost.Frame();

            Assert.Equal(renveza._SpawnLion.transform.position + offset, avatar.transform.position);
            Assert.True(renveza._DepthBoxKid.activeSelf);
            Assert.False(renveza._DepthBoxLion.activeSelf);
            Assert.True(renveza._DepthBoxFountain.activeSelf);
            Assert.Same(renveza._LionSelect, renveza._BtnLion_03.GetComponent<Image>().sprite);
            Assert.Same(renveza._Kid, renveza._BtnKid_02.GetComponent<Image>().sprite);
        }
    }
}
