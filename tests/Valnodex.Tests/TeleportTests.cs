/*
 * Checks the teleport pads, the viewpoint board and the VR teleporter. It feeds them trigger
 * messages, clicks and controller input, then reads where the avatar ends up. Pad enters third
 * person on its first call and caches the avatar, so a test reads avatar only after calling Pad.
 * Every pad here sends to PadB, and Landing is the expected arrival point one unit above it.
 */
using NewtonVR;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // Teleport: pads (instant, delayed, button), the viewpoint buttons, the VR teleporter.
    public class TeleportTests : EngineTest
    {
        /// <summary>
        /// Filled lazily by Pad. The VR test assigns it directly instead.
        /// </summary>
        GameObject avatar;

        TeleporterController Pad(string name)
        {
            // The null-coalescing operator enters only on the first call, so later Pad calls in a
            // test reuse the same avatar.
            avatar = avatar ?? EnterAsThirdPerson();
            return GameObject.Find(name).GetComponent<TeleporterController>();
        }

        // The engine's physics reports a body entering the pad's trigger.
        static void Enters(TeleporterController pad, GameObject body)
        {
            // SendMessage calls the pad's OnTriggerEnter by name, even if it is private. The body
            // needs a Collider, or null is passed.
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
            // A plain box entering the pad is not moved, so the pad acts only on actors.
            Assert.Equal(Vector3.zero, box.transform.position);

            Enters(pad, avatar);
            EngineHost.Frame();
            Assert.Equal(Landing, avatar.transform.position);
            // The destination pad records the arrival in its arrived flag.
            Assert.True(GameObject.Find("PadB").GetComponent<TeleporterController>().arrived);
        }

        [Fact]
        public void ADelayedPadWaitsItsDelay()
        {
            TeleporterController pad = Pad("PadDelayed");
            Vector3 start = avatar.transform.position;
            Enters(pad, avatar);
            // After two one-second frames the avatar has not moved. One more second later, it is
            // on PadB.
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
            // This pad is entered by the selector's object, not the avatar root. Three frames pass
            // with no move until the second selection button is held.
            Enters(pad, avatar.GetComponentInChildren<SelectorStateMachine>().gameObject);
            EngineHost.Frames(3);
            Assert.Equal(start, avatar.transform.position);
            Input.SetButton("Selection2L", true);
            EngineHost.Frames(2);
            // Two frames after Selection2L is held, the avatar is on PadB.
            Assert.Equal(Landing, avatar.transform.position);
        }

        [Fact]
        public void AViewpointBoardsButtonClickedWithTheMouseMovesTheActorAndHidesThatViewpointsDepthBox()
        {
            Pad("PadA");
            TeleporterRenveza renveza = Object.FindObjectOfType<TeleporterRenveza>();
            // Standing by the first viewpoint, facing its board.
            Vector3 offset = new Vector3(1, 0, -2);
            // The avatar stands at an offset from the kid spawn, and that same offset must hold
            // from the lion spawn after the jump.
            avatar.transform.position = renveza._SpawnKid.transform.position + offset;
            avatar.transform.rotation = Quaternion.identity;
            EngineHost.Frame();
            MouseClick(renveza._BtnLion_01.transform);

            // The offset is kept, so the click moves the avatar by the difference between the two
            // spawn points.
            Assert.Equal(renveza._SpawnLion.transform.position + offset, avatar.transform.position);
            // Only the chosen viewpoint's depth box is hidden. The kid and fountain boxes stay
            // active.
            Assert.True(renveza._DepthBoxKid.activeSelf);
            Assert.False(renveza._DepthBoxLion.activeSelf);
            Assert.True(renveza._DepthBoxFountain.activeSelf);
            // The other boards follow the choice: their lion button shows the selected sprite and
            // their kid button the plain one.
            Assert.Same(renveza._LionSelect, renveza._BtnLion_03.GetComponent<Image>().sprite);
            Assert.Same(renveza._Kid, renveza._BtnKid_02.GetComponent<Image>().sprite);
        }

        [Fact]
        public void TheVrTeleporterTakesAViveUserAndWhatItHoldsToWhereTheHandPointsOnTheWorld()
        {
            avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=Vive");
            // The right hand, beside the user, points down at the floor ahead, holding a tool.
            VALNODEXHand right = VALNODEXPlayer.Instance.RightHand;
            right.transform.position = avatar.transform.position + new Vector3(1, 1, 0);
            // Pitched 45 degrees down, the hand's forward ray falls one unit per unit forward. So
            // aimed, 2 ahead and 2 down, lies on it.
            right.transform.rotation = Quaternion.Euler(45, 0, 0);
            Transform tool = Scenes.Node("Tool", null, typeof(VALNODEXInteractable)).transform;
            // The hand holds the tool, so the teleport must bring it along.
            right.CurrentlyInteracting = tool.GetComponent<VALNODEXInteractable>();
            Vector3 aimed = right.transform.position + new Vector3(0, -2, 2);
            EngineHost.Frame();

            right.Inputs[EVRButtonId.k_EButton_Axis1].Press();
            EngineHost.Frame();

            // Right after the press, the avatar sits 0.5 above the aimed point, and the held tool
            // is at the hand's position.
            Assert.True(Vector3.Distance(aimed + new Vector3(0, 0.5f, 0), avatar.transform.position) < 1e-4f, avatar.transform.position.ToString());
            Assert.Equal(right.transform.position, tool.position);

            // Landed with its lower end in the floor, the user's body then stands on it.
            right.Inputs[EVRButtonId.k_EButton_Axis1].Release();
            EngineHost.Frames(10);
            // Ten frames after release, the avatar has risen from 0.5 to 1 above the aimed point,
            // at the same Z.
            Assert.Equal(aimed.y + 1, avatar.transform.position.y, 3);
            Assert.Equal(aimed.z, avatar.transform.position.z, 3);
        }
    }
}
