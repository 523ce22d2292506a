/*
 * Drives the home scene's sign-in through the engine test host. Credentials come from a saved
 * two-line file, name then password, or are typed into the first-connect fields. The tests check
 * the Photon connection and lobby, the panel's error text and Connect button state, and the file
 * written back. They also cover the custom authentication data, auto-loading of a world and the
 * language taken from the ini. Every input file is written before StartHome so the scene finds it
 * at start.
 */
using System.Collections.Generic;
using System.IO;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // Log in with saved or typed credentials, connect, join the lobby, auto-load a world.
    public class LoginTests : EngineTest
    {
        /// <summary>
        /// Saved credentials file in persistent data: line one is the user name and line two the
        /// password, as every test here writes it and as a Connect click writes it back.
        /// </summary>
        string SavedCredentials
        {
            get { return Path.Combine(EngineHost.PersistentDataPath, "NuSet.con"); }
        }

        /// <summary>
        /// Searches inactive children too, because the panel is hidden once connected and one test
        /// reads it in that state.
        /// </summary>
        static StartingPanelController Panel(NucleusAuthentification login)
        {
            return login.GetComponentInChildren<StartingPanelController>(true);
        }

        [Fact]
        public void SavedCredentialsConnectOnTheirOwnAndJoinTheLobby()
        {
            File.WriteAllLines(SavedCredentials, new[] { "alice", "secret1" });

            NucleusAuthentification login = StartHome(true);

            Assert.True(PhotonNetwork.connected);
            Assert.True(PhotonNetwork.insideLobby);
            Assert.Equal("alice", PhotonNetwork.player.NickName);
            Assert.False(Panel(login).gameObject.activeSelf);
            // Two rows, one for each world the lobby lists.
            Assert.Equal(2, Object.FindObjectOfType<MetaverseList>().grid.transform.childCount);
        }

        [Fact]
        public void ARefusedSignInShowsTheErrorAndTheManualLogin()
        {
            NucleusAuthentification login = StartHome(false);
            StartingPanelController panel = Panel(login);

            Assert.False(PhotonNetwork.connected);
            Assert.True(panel.FirstConnectGroup.activeInHierarchy);
            Assert.Equal("Error: " + PhotonServer.AuthenticationRefusedMessage, panel.CommentsText.text);

            InputField[] fields = panel.FirstConnectGroup.GetComponentsInChildren<InputField>();
            Scenes.Type(fields[0], "al");
            Scenes.Type(fields[1], "secret1");
            // These cases bracket the length rule: a two-letter name with a seven-letter password
            // keeps Connect disabled, and so does a three-letter name with a four-letter password;
            // three and five letters enable it.
            Assert.False(login.ConnectButton.interactable);
            Scenes.Type(fields[0], "ali");
            Scenes.Type(fields[1], "1234");
            Assert.False(login.ConnectButton.interactable);
            Scenes.Type(fields[1], "12345");
            Assert.True(login.ConnectButton.interactable);

            Scenes.Click(login.ConnectButton);
            // Clicking Connect overwrites the saved file with the typed pair.
            Assert.Equal(new[] { "ali", "12345" }, File.ReadAllLines(SavedCredentials));
        }

        // A desktop user who clicks the fields, types into them and clicks Connect, then clicks a world's row and Join.
        [Theory]
        [InlineData("al", "1234")]
        [InlineData]
        public void SavedCredentialsThatFailTheLengthRuleOrAnEmptyFileLeaveTheFieldsToTypeOthersWithTheMouse(params string[] saved)
        {
            // The bare InlineData gives an empty array, so the file is written empty; the other
            // case writes a name and password that are too short.
            File.WriteAllLines(SavedCredentials, saved);
            File.WriteAllLines(IniPath, new[] { "ActorType=ThirdPerson", "ViewerType=DesktopClassic" });

            NucleusAuthentification login = StartHome(true);
            StartingPanelController panel = Panel(login);
            Assert.False(PhotonNetwork.connected);
            Assert.True(panel.FirstConnectGroup.activeInHierarchy);

            // Each pair is the object to click and the text typed into it; one frame per field
            // lets the focused field take the input string.
            foreach (string[] field in new[] { new[] { "UserName", "alice" }, new[] { "PassWord", "secret1" } })
            {
                MouseClick(GameObject.Find(field[0]).transform);
                Input.SetInputString(field[1]);
                EngineHost.Frame();
            }
            MouseClick(login.ConnectButton.transform);
            EngineHost.Frames(3);
            Assert.True(PhotonNetwork.insideLobby);
            Assert.Equal("alice", PhotonNetwork.player.NickName);

            MouseClick(Object.FindObjectOfType<MetaverseList>().grid.GetComponentsInChildren<MetaverseListCell>()[1].cellMetaverseSelect.transform);
            EngineHost.Frames(2);
            MetaverseInfos infos = Object.FindObjectOfType<MetaverseInfos>();
            Assert.Equal("Mekanisk", infos.MetaverseName.text);
            MouseClick(infos.btnJoin.transform);
            EngineHost.Frames(4);
            Assert.Equal("MetaverseMekanisk", SceneManager.GetActiveScene().name);
            Assert.Equal("Mekanisk", PhotonNetwork.room.Name);
        }

        [Fact]
        public void AnAcceptedSignInConnectsWithTheUsersLogo()
        {
            File.WriteAllLines(SavedCredentials, new[] { "alice", "secret1" });
            // The accepted authentication returns an AvatarLogo entry, which the asserts expect on
            // the local player's custom properties.
            PhotonServer.AcceptCustomAuthentication(new Dictionary<string, object> { { "AvatarLogo", "file:///logo.png" } });

            StartHome(false);

            Assert.True(PhotonNetwork.connected);
            // The saved name is sent as the user_name auth parameter.
            Assert.Equal("alice", PhotonServer.LastAuthParameters["user_name"]);
            Assert.Equal("file:///logo.png", PhotonNetwork.player.customProperties["AvatarLogo"]);
        }

        [Fact]
        public void AutoLoadLoadsItsWorldOnceConnected()
        {
            // AutoLoad names the scene that must be active once StartHome returns.
            File.WriteAllLines(IniPath, new[] { "AutoLoad=MetaverseMekanisk", "AccountType=Normal" });

            StartHome(true);

            Assert.Equal("MetaverseMekanisk", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheLanguageOfNucleusIniGivesItsTexts()
        {
            File.WriteAllLines(IniPath, new[] { "Language=de" });

            NucleusAuthentification login = StartHome(false);

            Assert.Equal("de", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
            // The welcome text comes from the German culture chosen in the ini.
            Assert.Equal("Willkommen", Panel(login).NucleusInfoText.text);
        }
    }
}
