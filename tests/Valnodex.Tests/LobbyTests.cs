/*
 * Exercises the home lobby's world list in an engine-hosted scene. Remote players are placed in a
 * world, and a row is chosen by mouse click or by gaze and trigger. The tests then check the
 * details panel, its user list, the row counts and the selected index. Files the scene reads, the
 * ini and the saved credentials, are written before StartHome so they exist when the scene starts.
 * The last test checks the camera rig the home scene spawns and the single selector registered
 * with the canvas input module.
 */
using System.IO;
using System.Linq;
using PrideRel;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // Browse the worlds in the home lobby, see a world's details and who is in it.
    // Start the home scene for the configured viewer.
    public class LobbyTests : EngineTest
    {
        /// <summary>
        /// Returns the names shown in the connected-user list in the grid's child order, so
        /// equality checks compare order as well; an empty grid gives an empty array.
        /// </summary>
        static string[] UserNames(MetaverseInfos infos)
        {
            return infos.ConnectedUserList.grid.GetComponentsInChildren<ActorsListCell>().Select(c => c.cellActorName.text).ToArray();
        }

        [Fact]
        public void SelectingAWorldShowsItsDetailsAndWhoIsInIt()
        {
            // Both remote players go into the first world's room, so selecting row 0 must list
            // exactly these two.
            PhotonServer.AddRemotePlayer("bob", "Metaverse");
            PhotonServer.AddRemotePlayer("carol", "Metaverse");

            MetaverseInfos infos = SelectWorld(0);

            Assert.Equal("Metaverse", infos.MetaverseName.text);
            Assert.Equal("The demonstration world.", infos.MetaverseDescription.text);
            // A count of two uses the active-users text prefixed with the number; zero uses its
            // own key, which is checked after switching worlds.
            Assert.Equal("2 " + LanguageManager.Instance.GetTextValue("Home.ActiveUsers"), infos.ActiveUser.text);
            Assert.Equal(new[] { "bob", "carol" }, UserNames(infos));
            Assert.Equal("2/10", Object.FindObjectOfType<MetaverseList>().grid.GetComponentsInChildren<MetaverseListCell>()[0].cellNumUsers.text);

            Scenes.Click(Object.FindObjectOfType<MetaverseList>().grid.GetComponentsInChildren<MetaverseListCell>()[1].cellMetaverseSelect);
            EngineHost.Frames(2);

            // The same infos object is read again, so the panel is updated in place when the
            // selection moves to the second row.
            Assert.Equal("Mekanisk", infos.MetaverseName.text);
            Assert.Equal("The machine workshop.", infos.MetaverseDescription.text);
            Assert.Equal(LanguageManager.Instance.GetTextValue("Home.ActiveUsersZero"), infos.ActiveUser.text);
            Assert.Empty(UserNames(infos));
            // Index 1 is the second row just clicked.
            Assert.Equal(1, VALNODEXMetaverseManager.Instance.selectedMetaverse);
        }

        [Fact]
        public void APhoneVrUserSelectsAWorldByGazeAndTriggerAndJoinsIt()
        {
            PhoneVR();
            // Sets a first-person actor and the mobile VR viewer; the saved credentials let the
            // scene connect and list the worlds before any gaze step.
            File.WriteAllLines(IniPath, new[] { "ActorType=FirstPerson", "ViewerType=MobileVR" });
            File.WriteAllLines(Path.Combine(EngineHost.PersistentDataPath, "NuSet.con"), new[] { "alice", "secret1" });
            StartHome(true);

            // Six units below a row's middle the gaze is still on that row; on the world's description, straight above Join,
            // it joins nothing.
            Transform[] rows = Object.FindObjectOfType<MetaverseList>().grid.GetComponentsInChildren<MetaverseListCell>().Select(c => c.transform).ToArray();
            LookAt(Centre(rows[0], new Vector2(0, -6)));
            PullTrigger();
            MetaverseInfos infos = Object.FindObjectOfType<MetaverseInfos>();
            Assert.Equal("Metaverse", infos.MetaverseName.text);
            LookAt(Centre(rows[1]));
            PullTrigger();
            Assert.Equal("Mekanisk", infos.MetaverseName.text);
            Vector3 join = Centre(infos.btnJoin.transform);
            LookAt(new Vector3(join.x, Centre(infos.MetaverseDescription.transform).y, join.z));
            PullTrigger();
            EngineHost.Frames(4);
            // This is checked after four frames, the same wait as the real join below, so a late
            // scene load would also be caught.
            Assert.Equal(Scenes.Home, SceneManager.GetActiveScene().name);
            LookAt(Centre(infos.btnJoin.transform));
            PullTrigger();
            EngineHost.Frames(4);
            Assert.Equal("MetaverseMekanisk", SceneManager.GetActiveScene().name);
            Assert.Equal("Mekanisk", PhotonNetwork.room.Name);
        }

        [Fact]
        public void TheHomeSceneGivesTheDesktopViewerItsCameraAndGazePointer()
        {
            StartHome(true);

            GameObject rig = GameObject.Find("RootHome").transform.GetChild(0).gameObject;
            Assert.Equal("ActorCamera1P(Clone)", rig.name);
            Assert.Same(rig.GetComponent<Camera>(), Camera.main);
            // Assert.Single fails on zero or several selectors and returns the one found.
            VALNODEXSelectorBase selector = Assert.Single(VALNODEXCanvasInputModule.Instance.InputSelectors);
            Assert.IsType<VALNODEXSelectorCameraLookAt>(selector);
            Assert.Same(rig, selector.SelectorGameObject);
        }
    }
}
