/*
 * Exercises the media viewer and the 360 features inside the workshop. A document object is
 * selected by headset gaze and trigger or by mouse click, and the viewer's Content children then
 * show exactly one of DocImage, DocPdf or DocVideo while the media tab opens. Small helpers reach
 * viewer parts by path, select a typed DocViewerBase and find the media panel that is not a
 * window. The 360 tests open the spots list from its icon, show a spot's photo or video, check the
 * camera layers, the lock on movement and the sphere mesh, and close it again. Further tests cover
 * the ping that chooses the streaming mode and flying the avatar to a spot.
 */
using System.IO;
using System.Text;
using System.Threading;
using Paroxe.PdfRenderer;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // A selected object's document in the media viewer; 360 spots, the 360 viewers and the video source.
    public class DocumentTests : EngineTest
    {
        static Transform Content(string part)
        {
            // GameObject.Find needs the viewer root to be active, while Transform.Find still
            // reaches inactive children, which AssertShown relies on to check that the hidden
            // parts are off.
            return GameObject.Find("ContentMediaViewer").transform.Find("Content/" + part);
        }

        // A mobile VR user, who selects a document by looking at it and pulling the trigger.
        void EnterWithHeadset()
        {
            PhoneVR();
            EnterWorkshop("ActorType=FirstPerson", "ViewerType=MobileVR", "AccountType=Supervisor");
        }

        static T Select<T>(string document) where T : DocViewerBase
        {
            // Gazes at the object's position and pulls the trigger, returning the component so the
            // test can compare its fields.
            T target = GameObject.Find(document).GetComponent<T>();
            LookAt(target.transform.position);
            PullTrigger();
            return target;
        }

        // The media viewer's tab, or its holo window for a headset user.
        static ValnodexFramePanel MediaTab()
        {
            // Panels of type Window are excluded, so the tab or holo window is found rather than a
            // detached window with the same name.
            return Manager.FramePanelsList.Find(p => p.PanelName == "MediaViewerWindow" && p.Type != PanelType.Window);
        }

        static void AssertShown(string part, string name)
        {
            foreach (string each in new[] { "DocImage", "DocPdf", "DocVideo" })
            {
                // Only the named part may be active; the other two must be inactive.
                Assert.Equal(each == part, Content(each).gameObject.activeSelf);
            }
            Assert.Equal(name, GameObject.Find("MediaName").GetComponent<Text>().text);
            Assert.Equal(PanelState.Opened, MediaTab().State);
        }

        // Through the level editor's cursor: a mobile VR user looks at the datasheet and pulls the trigger.
        [Fact]
        public void LookingAtTheDatasheetAndPullingTheTriggerOpensItsImageAndTheInspectorShowsItUntilATriggerOnNothing()
        {
            EnterWithHeadset();
            Assert.Equal(PanelState.Closed, MediaTab().State);

            DocViewerImage image = Select<DocViewerImage>("Datasheet");
            AssertShown("DocImage", "Datasheet");
            // Assert.Same requires the sprite shown to be the very sprite held by the object.
            Assert.Same(image.datasheet, Content("DocImage").GetComponent<Image>().sprite);
            Assert.Equal("Datasheet", Manager.InspectorBrowser.ObjectName.text);

            // Looking up at the sky, the trigger deselects.
            LookAt(Camera.main.transform.position + Vector3.up);
            PullTrigger();
            Assert.Null(Manager.SelectedObject);
            // Passing true includes inactive children, so the fields are found even when that part
            // of the inspector is hidden.
            InspectorController fields = Manager.InspectorBrowser.GetComponentInChildren<InspectorController>(true);
            // All nine transform fields read "0" once nothing is selected.
            Assert.All(new[] { fields.PosX, fields.PosY, fields.PosZ, fields.RotX, fields.RotY, fields.RotZ, fields.ScaleX, fields.ScaleY, fields.ScaleZ }, f => Assert.Equal("0", f.text));
        }

        // Through the mouse: a third-person desktop user clicks the manual.
        [Fact]
        public void ADesktopUsersMouseClickOnTheManualOpensItInTheMediaViewer()
        {
            EnterAsThirdPerson();

            MouseClick(GameObject.Find("Manual").transform);

            AssertShown("DocPdf", "Manual");
            Assert.Equal("Manual", Manager.SelectedObject.name);

            // A click on the manual shown in the window stays in the window.
            MouseClick(Content("DocPdf"));
            AssertShown("DocPdf", "Manual");
            Assert.Equal("Manual", Manager.SelectedObject.name);
        }

        [Fact]
        public void APdfDocumentOpensAtItsZoomOrFitsTheViewerWidth()
        {
            EnterWithHeadset();
            string file = Path.Combine(EngineHost.DataPath, "manual.pdf");
            // A minimal one-page PDF with a 200 by 200 media box is written as ASCII, then handed
            // to the document as its bytes.
            File.WriteAllText(file, "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n"
                + "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 200]>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n", Encoding.ASCII);
            DocViewerPdf document = GameObject.Find("Manual").GetComponent<DocViewerPdf>();
            document.docPdf.Bytes = File.ReadAllBytes(file);
            PDFViewer viewer = Content("DocPdf").GetComponent<PDFViewer>();

            Select<DocViewerPdf>("Manual");

            AssertShown("DocPdf", "Manual");
            // The document lies within its window: the trigger on its lower part keeps it shown and selected.
            RectTransform area = (RectTransform)viewer.transform;
            // Centre is given a y offset of 5 − height/2, e.g. −45 for an area 100 high, to aim
            // just inside the lower edge.
            LookAt(Centre(area, new Vector2(0, 5 - area.rect.height / 2)));
            PullTrigger();
            AssertShown("DocPdf", "Manual");
            Assert.Equal("Manual", Manager.SelectedObject.name);
            Assert.True(viewer.IsLoaded);
            // The viewer holds exactly the file's bytes.
            Assert.Equal(File.ReadAllBytes(file), viewer.Document);
            Assert.Equal(PDFViewer.PageFittingType.Zoom, viewer.PageFitting);
            Assert.Equal(0.6f, viewer.ZoomFactor);
            // After docZoom is set to 0, selecting again switches the fitting to ViewerWidth.
            document.docZoom = 0;
            Select<DocViewerPdf>("Manual");
            Assert.Equal(PDFViewer.PageFittingType.ViewerWidth, viewer.PageFitting);
        }

        [Fact]
        public void ThePdfAreaKeepsItsSizeUnderAScaledParent()
        {
            EnterAsThirdPerson();
            RectTransform area = (RectTransform)Content("DocPdf");

            area.parent.localScale = new Vector3(2, 2, 1);
            // Five frames let any layout adjustment run before the size is compared; doubling the
            // parent's X and Y scale must leave the area at 70 by 52.5.
            EngineHost.Frames(5);

            Assert.Equal(new Vector2(70, 52.5f), area.sizeDelta);
        }

        [Fact]
        public void AVideoPlaysStopsWhenItsWindowClosesAndSelectingItAgainAfterAnImageShowsItWithoutRestartingIt()
        {
            EnterWithHeadset();
            MediaPlayerCtrl player = Content("DocVideo").GetComponent<MediaPlayerCtrl>();

            DocViewerVideo video = Select<DocViewerVideo>("Film");
            AssertShown("DocVideo", "Film");
            // The player is loaded with the object's streaming path and starts playing when the
            // film is selected.
            Assert.Equal(video.VideoStreamingPath, player.m_strFileName);
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());

            // Closing through the header button stops the player, and selecting the film again
            // after an image must show it while it stays STOPPED.
            Scenes.Click(MediaTab().transform.Find("Header/ButtonClose"));
            EngineHost.Frame();
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, player.GetCurrentState());
            Select<DocViewerImage>("Datasheet");
            AssertShown("DocImage", "Datasheet");
            Select<DocViewerVideo>("Film");
            AssertShown("DocVideo", "Film");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, player.GetCurrentState());
        }

        // The user opens the 360 spots window with its quick access icon.
        static void OpenSpots()
        {
            MouseClick(GameObject.Find("IconMediaViewer360").transform);
        }

        static Viewer360SpotsListCell SpotCell(int index)
        {
            // Cells are indexed in grid order; in these tests 0 is the Hall photo spot and 1 the
            // video spot.
            return Manager.GetComponent<Viewer360SpotsList>().grid.GetComponentsInChildren<Viewer360SpotsListCell>()[index];
        }

        [Fact]
        public void ASpotsPhotoViewerShowsItsSceneUntilSel1ClosesIt()
        {
            GameObject avatar = EnterAsThirdPerson();
            OpenSpots();
            Viewer360SpotsProperties hall = GameObject.Find("Hall").GetComponent<Viewer360SpotsProperties>();

            MouseClick(SpotCell(0).cellShowContent.transform);

            Assert.True(Manager.Viewer360Active);
            Assert.Equal(hall.transform.position, avatar.transform.position);
            Assert.False(avatar.GetComponent<VALNODEXActorController>().CanMove);
            // 1 << 11 is 2048, so only layer 11 is drawn while the 360 view is up; −1 (all layers)
            // returns once it closes.
            Assert.Equal(1 << 11, Camera.main.cullingMask);
            Viewer360Controller viewer = Object.FindObjectOfType<Viewer360Controller>();
            Assert.Same(hall.ContentMono, viewer.view360Middle.GetComponent<Renderer>().sharedMaterial);
            Assert.Same(hall.ContentStereoLeft, viewer.view360Left.GetComponent<Renderer>().sharedMaterial);
            // The viewer sits at the camera's position with a yaw of 180.
            Assert.Equal(Quaternion.Euler(0, 180, 0), viewer.transform.rotation);
            Assert.Equal(Camera.main.transform.position, viewer.transform.position);
            Mesh sphere = viewer.view360Middle.GetComponent<MeshFilter>().mesh;
            // The first normal and the first triangle's indices pin down the generated sphere
            // mesh, winding included.
            Assert.Equal(Vector3.left, sphere.normals[0]);
            Assert.Equal(new[] { 2, 0, 4 }, sphere.GetTriangles(0)[..3]);

            Trigger("Selection1L");

            Assert.False(Manager.Viewer360Active);
            // Unity's == treats a destroyed object as null, so this checks that the viewer was
            // destroyed.
            Assert.True(viewer == null);
            Assert.Equal(-1, Camera.main.cullingMask);
            Assert.True(avatar.GetComponent<VALNODEXActorController>().CanMove);
        }

        [Fact]
        public void StandingInASpotsZoneTheSecondButtonOpensItsView()
        {
            GameObject avatar = EnterAsThirdPerson();
            // A frame passes at Hall's position so the zone is entered before the button is
            // pressed.
            avatar.GetComponent<VALNODEXActorController>().SetActorPosition(GameObject.Find("Hall").transform.position);
            EngineHost.Frame();
            Assert.False(Manager.Viewer360Active);

            Input.SetButton("Selection2L", true);
            EngineHost.Frames(2);
            Assert.True(Manager.Viewer360Active);
            Assert.NotNull(Object.FindObjectOfType<Viewer360Controller>());
        }

        [Fact]
        public void AVideoSpotPlaysItsFilmInThePlayerTheStreamingModeChose()
        {
            EnterAsThirdPerson();
            OpenSpots();

            // Each mode is tried in turn: Direct must play through MediaPlayerCtrl and Online
            // through MovieStreamer, never both, and Hide360Viewer closes the view before the next
            // mode.
            foreach (StreamingMode mode in new[] { StreamingMode.Direct, StreamingMode.Online })
            {
                Manager.Viewer360StreamingMode = mode;
                MouseClick(SpotCell(1).cellShowContent.transform);

                GameObject video = GameObject.Find("Video360(Clone)");
                Assert.Equal(mode == StreamingMode.Direct, video.GetComponent<MediaPlayerCtrl>().GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING);
                Assert.Equal(mode == StreamingMode.Online, video.GetComponent<MovieStreamer>().IsPlaying);
                Assert.Equal(1 << 11, Camera.main.cullingMask);
                Manager.Hide360Viewer();
            }
        }

        [Fact]
        public void TheCameraPingPicksDirectWhenAnsweredAndOnlineWithoutAnswer()
        {
            EnterAsThirdPerson();
            // The echo comes back within a second or so of real time, well within the check's five seconds of game time.
            for (int i = 0; i < 100 && Manager.Viewer360StreamingMode != StreamingMode.Direct; i++)
            {
                Thread.Sleep(20);
                EngineHost.Frame();
            }
            Assert.Equal(StreamingMode.Direct, Manager.Viewer360StreamingMode);

            // The loopback broadcast address: the echo is refused on this machine and nothing leaves it.
            VideoSourceController unanswered = new GameObject("Unanswered").AddComponent<VideoSourceController>();
            unanswered.PingAddress = "127.255.255.255";
            // 48 frames of 0.1 s make 4.8 s of game time, still under five seconds, so the mode
            // stays Direct; five more bring it to 5.3 s and the unanswered ping switches it to
            // Online.
            EngineHost.Frames(48, 0.1f);
            Assert.Equal(StreamingMode.Direct, Manager.Viewer360StreamingMode);
            EngineHost.Frames(5, 0.1f);
            Assert.Equal(StreamingMode.Online, Manager.Viewer360StreamingMode);
        }

        [Fact]
        public void GoingToASpotFliesTheThirdPersonCameraThere()
        {
            GameObject avatar = EnterAsThirdPerson();
            OpenSpots();
            Camera camera = avatar.GetComponentInChildren<VALNODEXCamera3P>().GetComponentInChildren<Camera>();
            Vector3 hall = GameObject.Find("Hall").transform.position;
            float distance = Vector3.Distance(hall, avatar.transform.position);
            // The video spot has no go-to button.
            Assert.False(SpotCell(1).cellGotoSpot.gameObject.activeSelf);

            MouseClick(SpotCell(0).cellGotoSpot.transform);
            EngineHost.Frames(30);
            float halfway = Vector3.Distance(hall, avatar.transform.position);
            // After 30 frames the avatar must be under way, at least 0.1 from both the start and
            // Hall.
            Assert.InRange(halfway, 0.1f, distance - 0.1f);
            EngineHost.Frames(120);

            // After 120 more frames it stands exactly on Hall, and the camera keeps its local
            // offset.
            Assert.Equal(hall, avatar.transform.position);
            Assert.Equal(hall + camera.transform.localPosition, camera.transform.position);
        }
    }
}
