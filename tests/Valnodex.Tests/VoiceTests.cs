/*
 * Tests voice chat against a local voice server. xUnit builds a fresh instance per test, so each
 * test gets its own server from the constructor. The areas covered are joining through the VoIP
 * toggle, the talk state on the avatar and in the actors list, and the talk log label. The tests
 * change talk state from the server side, then run frames so the client's events reach the panels.
 */
using System.Reflection;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Valnodex.Tests
{
    // Voice chat through the VoIP toggle, talk status on the avatar and in the actors list, the VoIP window.
    public class VoiceTests : EngineTest
    {
        readonly TeamSpeakServer server;

        public VoiceTests()
        {
            // The server and channel names given here are the ones the VoIP window then shows.
            server = TeamSpeakServer.Start("localhost", 9987, "secret", "Valnodex voice", "Lobby", "Channel_1");
        }

        static TeamSpeakClient Client
        {
            // The shared client instance. Its ID reads 0 once it has left the server.
            get { return TeamSpeakClient.GetInstance(); }
        }

        GameObject EnterWithVoice()
        {
            // StartWithVoIP=true has the toggle start on, so the client connects on entry.
            GameObject avatar = EnterWorkshop("ActorType=ThirdPerson", "ViewerType=DesktopClassic", "StartWithVoIP=true");
            EngineHost.Frame();
            return avatar;
        }

        [Fact]
        public void TheToggleConnectsTheClientAndTalkingColoursTheActor()
        {
            ActorNetwork actor = EnterWithVoice().GetComponent<ActorNetwork>();
            VoIPController voip = VALNODEXPanelManager.Instance.GetComponent<VoIPController>();
            // The actors list of the flat presenter, which talk events refresh.
            System.Func<Color> talking = () => VALNODEXPanelManager.Instance.PresenterFlatModeObject.GetComponent<ActorsList>().grid.GetComponentInChildren<ActorsListCell>().cellActorIsTalking.color;
            // Passing true includes inactive objects, so the outline is found even while hidden.
            Outline outline = actor.GetComponentInChildren<Outline>(true);

            Assert.True(voip.enableVoIP.isOn);
            Assert.Equal("alice", voip.userName.text);
            Assert.Equal("Valnodex voice", voip.serverName.text);
            Assert.Equal("Channel_1", voip.channelName.text);

            // SetTalking must report success. Two frames then let the talk event reach the actor,
            // the list and the outline.
            Assert.True(server.SetTalking(Client.GetClientID(), true));
            EngineHost.Frames(2);
            Assert.True(actor.RemoteStatusTalking);
            Assert.Equal(Color.green, talking());
            Assert.Equal(Color.green, outline.effectColor);

            Assert.True(server.SetTalking(Client.GetClientID(), false));
            EngineHost.Frames(2);
            Assert.False(actor.RemoteStatusTalking);
            // Silence shows black in the list and white on the outline, while talking shows green
            // on both.
            Assert.Equal(Color.black, talking());
            Assert.Equal(Color.white, outline.effectColor);

            // Muted while talking: the talk stops, then the client leaves the server.
            server.SetTalking(Client.GetClientID(), true);
            EngineHost.Frames(2);
            voip.enableVoIP.isOn = false;
            // Switching the toggle off while talking clears the talk state before disconnecting.
            EngineHost.Frames(2);
            Assert.False(actor.RemoteStatusTalking);
            Assert.Equal(0, Client.GetClientID());
        }

        [Fact]
        public void AClickOnTheVoiceSwitchTurnsTheVoiceOffAndAnotherOn()
        {
            EnterWithVoice();
            // Clicking this icon opens the VoIP window, so its toggle can be clicked.
            MouseClick(GameObject.Find("IconVoIP").transform);
            Toggle voice = VALNODEXPanelManager.Instance.GetComponent<VoIPController>().enableVoIP;

            MouseClick(voice.transform);
            Assert.False(voice.isOn);
            // Turning off disconnects at once. Turning back on needs two frames before the client
            // has a non-zero ID.
            Assert.Equal(0, Client.GetClientID());
            MouseClick(voice.transform);
            EngineHost.Frames(2);
            Assert.True(voice.isOn);
            Assert.NotEqual(0, Client.GetClientID());
        }

        [Fact]
        public void TheTalkLabelKeepsEachNameWithItsStatusPastTenEvents()
        {
            EnterWithVoice();
            // A second user joins the same channel and talks. Only the local client's ten events
            // appear in the label.
            ushort bob = server.Join("bob", "Channel_1");
            server.SetTalking(bob, true);
            for (int i = 0; i < 5; i++)
            {
                server.SetTalking(Client.GetClientID(), true);
                server.SetTalking(Client.GetClientID(), false);
            }

            // The label text is a private static field, so it is read through reflection.
            string label = (string)typeof(TeamSpeakClientNucleus).GetField("onTalkStatusChange_labelText", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal(string.Concat(System.Linq.Enumerable.Repeat("alice started talking.\nalice stopped talking.\n", 5)), label);

            // Quitting a run in the editor stops the client and leaves the process running.
            Application.Quit();
            Assert.Equal(0, Client.GetClientID());
        }
    }
}
