/*
 * Checks that entering a world spawns the camera, pointer, avatar and panels for each actor and
 * viewer type, and that spawning follows the SpawnInfos setting. P_2 places the avatar on point 2.
 * R_2_3 lands only on points 2 and 3, so that test restarts and enters until both are seen.
 * AssertPointerHandedToAvatar checks three things: exactly one selector is registered, the
 * avatar's state machine holds it, and the panel manager holds the avatar.
 */
using System.Collections.Generic;
using System.IO;
using PrideRel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // Enter a world: join its room, spawn camera, pointers, avatar and panels; random or fixed spawn point.
    public class WorldTests : EngineTest
    {
        static void AssertPointerHandedToAvatar(GameObject avatar)
        {
            // Assert.Single fails unless exactly one selector is registered, and returns it for
            // the checks that follow.
            VALNODEXSelectorBase selector = Assert.Single(VALNODEXCanvasInputModule.Instance.InputSelectors);
            Assert.Same(selector, avatar.GetComponentInChildren<SelectorStateMachine>().SelectorController);
            Assert.Same(avatar, VALNODEXPanelManager.Instance.m_actorObject);
        }

        [Fact]
        public void AThirdPersonDesktopUserSpawnsAtTheChosenPoint()
        {
            GameObject avatar = EnterWorkshop("ActorType=ThirdPerson", "ViewerType=DesktopClassic", "SpawnInfos=P_2");

            Assert.Equal("ActorBase3P(Clone)", avatar.name);
            // P_2 puts the avatar exactly on spawn point 2.
            Assert.Equal(Scenes.SpawnPoints[2], avatar.transform.position);
            Assert.Same(avatar.transform, Object.FindObjectOfType<VALNODEXCamera3P>().transform.parent);
            Assert.IsType<VALNODEXSelectorMouse>(VALNODEXCanvasInputModule.Instance.InputSelectors[0]);
            AssertPointerHandedToAvatar(avatar);
            Assert.Contains(VALNODEXPanelManager.Instance.FramePanelsList, p => p.PanelName == "ActorsWindow");
        }

        [Fact]
        public void AFirstPersonDesktopUserSpawnsOnEverySpotOfTheRandomRange()
        {
            // R_2_3 names the last two of the four spots: entering again and again lands on both, and on no other.
            HashSet<Vector3> spots = new HashSet<Vector3>();
            GameObject avatar = null;
            // Stops once both spots are seen. With an even pick, the chance that all 24 tries land
            // on one spot is 2 in 2 to the 24th.
            for (int i = 0; i < 24 && spots.Count < 2; i++)
            {
                Restart();
                avatar = EnterWorkshop("ActorType=FirstPerson", "ViewerType=DesktopClassic", "SpawnInfos=R_2_3");
                spots.Add(avatar.transform.position);
            }
            // Any third spot, or a missing one, fails the set comparison.
            Assert.Equal(new HashSet<Vector3> { Scenes.SpawnPoints[2], Scenes.SpawnPoints[3] }, spots);

            Assert.Equal("ActorBase1P(Clone)", avatar.name);
            Assert.Same(avatar.transform, Object.FindObjectOfType<VALNODEXCamera1P>().transform.parent);
            Assert.IsType<VALNODEXSelectorCameraLookAt>(VALNODEXCanvasInputModule.Instance.InputSelectors[0]);
            AssertPointerHandedToAvatar(avatar);
        }

        [Fact]
        public void ADesktopArUserEntersWithTheArCameraTheMouseAndTheFlatPanels()
        {
            // Instead of EnterWorkshop, the settings are written to the ini file and world 1's
            // join button is clicked. Four frames then let the room join and spawning finish.
            File.WriteAllLines(IniPath, new[] { "ActorType=ThirdPerson", "ViewerType=DesktopAR" });
            Scenes.Click(SelectWorld(1).btnJoin);
            EngineHost.Frames(4);

            Assert.Equal("Mekanisk", PhotonNetwork.room.Name);
            Assert.Equal("ActorCameraAR(Clone)", Camera.main.name);
            Assert.IsType<VALNODEXSelectorMouse>(Assert.Single(VALNODEXCanvasInputModule.Instance.InputSelectors));
            Assert.Same(Camera.main.transform, VALNODEXPanelManager.Instance.PresenterFlatModeObject.transform.parent);
            // No exception may be logged while the AR camera and flat panels come up.
            Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception: "));
        }

        [Fact]
        public void AWorldOpenedWithoutTheMetaverseManagerGoesBackToTheFirstScene()
        {
            Scenes.Register();
            // Loads a world scene directly, skipping the home scene. Within two frames the active
            // scene is back to Home.
            SceneManager.LoadScene(Scenes.Worlds[1][1]);
            EngineHost.Frames(2);

            Assert.Equal(Scenes.Home, SceneManager.GetActiveScene().name);
        }
    }
}
