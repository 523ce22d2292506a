/*
 * Exercises the list windows of a third-person desktop user: each test enters the world, opens a
 * window through its quick access icon, then clicks row or toolbar buttons while stepping frames.
 * Rows are read again from the list's grid after each change, because cells are reused and rebuilt
 * when players join or leave and items are added or removed. PhotonServer adds and removes remote
 * players, spawns their actors, sends their RPCs and records the RPCs they receive, so lists
 * driven by network events are checked in one process.
 */
using System.Linq;
using PrideRel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // Views, locations, actors and networked objects: the list windows of a third-person desktop user.
    public class ListTests : EngineTest
    {
        static T[] Rows<T>(UIList<T> list) where T : Component
        {
            // GetComponentsInChildren returns components in hierarchy order and leaves out
            // inactive ones, so index 0 is the top shown row.
            return list.grid.GetComponentsInChildren<T>();
        }

        static void Click(Component target)
        {
            Scenes.Click(target);
            // An extra frame after the click lets the list act on it before the next read.
            EngineHost.Frame();
        }

        static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // A tolerance of 1e-3 absorbs float error from animated moves; the message prints both
            // vectors.
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " expected, " + actual + " found");
        }

        // The user clicks a quick access icon with the mouse; returns the window's tab, whose active rows show.
        static ValnodexFramePanel OpenByIcon(string window)
        {
            MouseClick(GameObject.Find("Icon" + window).transform);
            // Several panels may share the window's name; only the tab is returned.
            ValnodexFramePanel tab = Manager.FramePanelsList.Find(p => p.PanelName == window + "Window" && p.Type == PanelType.Tab);
            Assert.Equal(1, tab.GetComponentInParent<CanvasGroup>().alpha);
            return tab;
        }

        [Fact]
        public void AWindowOpenedByItsIconShowsItsRowsAndTheActorsWindowFollowsAJoin()
        {
            EnterAsThirdPerson();

            // Each window's rows are read from its tab, so only active rows count.
            Assert.Equal(new[] { "View0", "View1", "View2", "View3" }, OpenByIcon("Views").GetComponentsInChildren<ViewsListCell>().Select(r => r.cellLabel.text));
            Assert.Equal(4, OpenByIcon("Locations").GetComponentsInChildren<LocationsListCell>().Length);
            Assert.Equal(new[] { "Hall", "Camera360" }, OpenByIcon("MediaViewer360").GetComponentsInChildren<Viewer360SpotsListCell>().Select(r => r.cellLabel.text));
            VoIPController voip = Manager.GetComponent<VoIPController>();
            Assert.Same(voip.enableVoIP, OpenByIcon("VoIP").GetComponentInChildren<Toggle>());
            ValnodexFramePanel actors = OpenByIcon("Actors");
            Assert.Equal(new[] { PhotonNetwork.player.NickName }, actors.GetComponentsInChildren<ActorsListCell>().Select(r => r.cellActorName.text));

            // A player joining is expected to add a row to the open Actors window within one
            // frame.
            PhotonServer.AddRemotePlayer("bob");
            EngineHost.Frame();
            Assert.Equal(new[] { PhotonNetwork.player.NickName, "bob" }, actors.GetComponentsInChildren<ActorsListCell>().Select(r => r.cellActorName.text));
        }

        [Fact]
        public void AViewIsCreatedFromTheCameraFlownToHiddenAndDeleted()
        {
            GameObject avatar = EnterAsThirdPerson();
            ViewsList list = Manager.GetComponent<ViewsList>();
            ViewsContentToolbar toolbar = Object.FindObjectOfType<ViewsContentToolbar>();
            VALNODEXCamera3P rig = avatar.GetComponentInChildren<VALNODEXCamera3P>();
            Transform camera = rig.GetComponentInChildren<Camera>().transform;
            // Avatar position, yaw, rig pitch and camera offset are set before the view is
            // created, so the new view records this camera pose.
            avatar.transform.position = new Vector3(3, 0, 4);
            avatar.transform.localEulerAngles = new Vector3(0, 90, 0);
            rig.dummyRotation.transform.localEulerAngles = new Vector3(20, 0, 0);
            camera.localPosition = new Vector3(0, 1, -6);
            OpenByIcon("Views");
            Vector3 seen = camera.position;

            MouseClick(toolbar.BtnCreate);
            // New views are inserted at the top, so row 0 is the created one.
            ViewsListCell row = Rows(list)[0];
            Assert.Equal(new[] { "New View", "View0", "View1", "View2", "View3" }, Rows(list).Select(r => r.cellLabel.text));

            // The pose is reset so that the go-to has to restore both the avatar and the camera.
            avatar.transform.position = Vector3.zero;
            avatar.transform.rotation = Quaternion.identity;
            rig.dummyRotation.transform.localEulerAngles = Vector3.zero;
            camera.localPosition = new Vector3(0, 0, -5);
            MouseClick(row.cellGotoSpot.transform);
            EngineHost.Frames(31);
            AssertNear(new Vector3(3, 0, 4), avatar.transform.position);
            AssertNear(seen, camera.position);

            // The spot marker is the first child of the view's zoom spot; show-spots toggles its
            // active state.
            GameObject marker = GameObject.Find("New View").GetComponent<ViewProperties>().spotZoom.transform.GetChild(0).gameObject;
            MouseClick(row.cellShowSpots.transform);
            Assert.True(marker.activeSelf);
            MouseClick(row.cellShowSpots.transform);
            Assert.False(marker.activeSelf);

            // The row whose spot was shown is the selected one.
            MouseClick(toolbar.BtnDelete);
            // Unity's overloaded == reports the destroyed marker as null.
            Assert.True(marker == null);
            Assert.Equal(new[] { "View0", "View1", "View2", "View3" }, Rows(list).Select(r => r.cellLabel.text));
        }

        [Fact]
        public void ALocationIsCreatedShownGoneToAndDeleted()
        {
            GameObject avatar = EnterAsThirdPerson();
            LocationsList list = Manager.GetComponent<LocationsList>();
            LocationContentToolbar toolbar = Object.FindObjectOfType<LocationContentToolbar>();
            avatar.transform.position = new Vector3(5, 0, 5);
            OpenByIcon("Locations");

            MouseClick(toolbar.BtnCreate);
            LocationProperties created = GameObject.Find("New Location").GetComponent<LocationProperties>();
            Assert.Equal(new[] { "New Location", "Location0", "Location1", "Location2", "Location3" }, Rows(list).Select(r => r.cellLabel.text));
            // The new location is placed 0.5 above the avatar, e.g. (5,0,5) gives (5,0.5,5).
            AssertNear(new Vector3(5, 0.5f, 5), created.GetLocationPosition());
            Assert.False(created.IconLocationTag.activeSelf);
            MouseClick(Rows(list)[0].cellShowLocation.transform);
            Assert.True(created.IconLocationTag.activeSelf);

            // With the new row on top, row 2 is Location1, and going there puts the avatar on
            // spawn point 1.
            MouseClick(Rows(list)[2].cellGotoLocation.transform);
            Assert.Equal(Scenes.SpawnPoints[1], avatar.transform.position);

            // Showing the new location selected its row; the go-to of row 2 selects nothing.
            MouseClick(toolbar.BtnDelete);
            Assert.True(created == null);
            Assert.Equal(new[] { "Location0", "Location1", "Location2", "Location3" }, Rows(list).Select(r => r.cellLabel.text));
        }

        [Fact]
        public void TheActorsListShowsWhoIsInTheRoomGoesToOneRespawnsOneAndShowsWhoTalks()
        {
            GameObject avatar = EnterAsThirdPerson();
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob");
            PhotonView bobView = PhotonServer.InstantiateAs(bob, "Actors/ActorBase3P", new Vector3(6, 0, 8), Quaternion.identity).GetComponent<PhotonView>();
            OpenByIcon("Actors");
            ActorsList list = Manager.PresenterFlatModeObject.GetComponent<ActorsList>();
            ActorsListCell[] rows = Rows(list);
            Assert.Equal(new[] { PhotonNetwork.player.NickName, "bob" }, rows.Select(r => r.cellActorName.text));
            // The user's own row hides the go-to button.
            Assert.False(rows[0].cellFoundActor.gameObject.activeSelf);

            MouseClick(rows[1].cellFoundActor.transform);
            EngineHost.Frames(61);
            AssertNear(bobView.transform.position, avatar.transform.position);

            MouseClick(rows[1].cellRespawnActor.transform);
            // The respawn sends the remote player one Teleport RPC, written as view ID, a colon,
            // Teleport( and a spawn point; any spawn point passes.
            string teleport = bobView.viewID + ":Teleport(";
            string sent = Assert.Single(PhotonServer.RpcsReceivedBy(bob), rpc => rpc.StartsWith(teleport));
            Assert.Contains(sent, Scenes.SpawnPoints.Select(p => teleport + p + ")"));

            // A talking flag of true turns the row's indicator green and false black.
            PhotonServer.RpcAs(bob, bobView, "OnActorTalking", PhotonTargets.All, true);
            EngineHost.Frame();
            Assert.Equal(Color.green, rows[1].cellActorIsTalking.color);
            PhotonServer.RpcAs(bob, bobView, "OnActorTalking", PhotonTargets.All, false);
            EngineHost.Frame();
            Assert.Equal(Color.black, rows[1].cellActorIsTalking.color);

            // Removing the player drops their row, leaving only the user's.
            PhotonServer.RemoveRemotePlayer(bob);
            EngineHost.Frame();
            Assert.Single(Rows(list));
        }

        [Fact]
        public void AfterSomeoneLeavesTheReusedRowsOfOtherUsersHaveTheirButtonsAndGoOnlyToThem()
        {
            // bob was in the world first; a leave moves each row before it into the next row's cell.
            PhotonPlayer bob = PhotonServer.AddRemotePlayer("bob", Scenes.Worlds[1][0]);
            GameObject avatar = EnterAsThirdPerson();
            PhotonServer.InstantiateAs(bob, "Actors/ActorBase3P", new Vector3(-6, 0, 8), Quaternion.identity);
            PhotonPlayer carol = PhotonServer.AddRemotePlayer("carol");
            Transform carols = PhotonServer.InstantiateAs(carol, "Actors/ActorBase3P", new Vector3(6, 0, 8), Quaternion.identity).transform;
            PhotonPlayer dave = PhotonServer.AddRemotePlayer("dave");
            PhotonServer.InstantiateAs(dave, "Actors/ActorBase3P", new Vector3(0, 0, 20), Quaternion.identity);
            OpenByIcon("Actors");
            // Removing the last player to join shifts the rows, so the cells checked below are
            // reused ones.
            PhotonServer.RemoveRemotePlayer(dave);
            EngineHost.Frame();
            ActorsListCell[] rows = Rows(Manager.PresenterFlatModeObject.GetComponent<ActorsList>());
            Assert.Equal(new[] { "bob", PhotonNetwork.player.NickName, "carol" }, rows.Select(r => r.cellActorName.text));

            // bob's row is the cell the user's own row had; carol's is the one dave's had.
            Assert.True(rows[0].cellFoundActor.gameObject.activeSelf);
            Assert.True(rows[0].cellRespawnActor.gameObject.activeSelf);
            // The go-to of row 2 must reach the actor of that row's player, not of the one whose
            // cell it was before.
            MouseClick(rows[2].cellFoundActor.transform);
            EngineHost.Frames(61);
            AssertNear(carols.position, avatar.transform.position);
        }

        [Fact]
        public void PlayersJoiningRebuildThePresentersViewsListWithoutDoublingItsRowsOrClicks()
        {
            EnterAsThirdPerson();
            PhotonServer.AddRemotePlayer("bob");
            PhotonServer.AddRemotePlayer("carol");
            EngineHost.Frame();
            ViewsList list = Manager.PresenterFlatModeObject.GetComponent<ViewsList>();
            // Four rows after two joins: the rebuild replaces the rows rather than adding another
            // set.
            Assert.Equal(4, Rows(list).Length);

            // A single click is expected to leave the row in the selected colour.
            Click(Rows(list)[1].cellSelect);
            Assert.Equal(GuiSkin.colorSelected, Rows(list)[1].cellBackground.color);
        }

        [Fact]
        public void ANetworkedObjectIsListedGoneToAndDeleted()
        {
            GameObject avatar = EnterAsThirdPerson();
            // Registers a Crate prefab holding only a PhotonView, so PhotonNetwork.Instantiate can
            // find it by name.
            EngineHost.Build(() => EngineHost.RegisterPrefab("Crate", new GameObject("Crate", typeof(PhotonView))));
            GameObject crate = PhotonNetwork.Instantiate("Crate", new Vector3(0, 0, 10), Quaternion.identity, 0);
            PrimitivesList list = Manager.GetComponent<PrimitivesList>();

            // The list gets the crate through AddPrimitive, and the row's label is the object's
            // name.
            list.AddPrimitive(crate);
            PrimitivesListCell row = Assert.Single(Rows(list));
            Assert.Equal(crate.name, row.cellLabel.text);
            Click(row.cellGotoPrimitive);
            EngineHost.Frames(61);
            AssertNear(crate.transform.position, avatar.transform.position);

            // The kill button destroys the networked object and removes its row.
            Click(row.cellKillPrimitive);
            Assert.True(crate == null);
            Assert.Empty(Rows(list));

            // Of two rows the first is deleted; a third object's row, in the cell that row had, comes last.
            GameObject[] crates = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                crates[i] = PhotonNetwork.Instantiate("Crate", Vector3.zero, Quaternion.identity, 0);
                // Distinct names let the row order be checked by label.
                crates[i].name = "Crate" + i;
            }
            list.AddPrimitive(crates[0]);
            list.AddPrimitive(crates[1]);
            Click(Rows(list)[0].cellKillPrimitive);
            list.AddPrimitive(crates[2]);
            Assert.Equal(new[] { "Crate1", "Crate2" }, Rows(list).Select(r => r.cellLabel.text));
        }
    }
}
