/*
 * Drives the flat desktop interface of a third-person user through simulated mouse clicks and
 * frames, then checks panel states, canvas-group alphas and side effects. Every test starts with
 * EnterAsThirdPerson. The static helpers find panels by name and type in the manager's panel list,
 * read the alpha of the nearest CanvasGroup, and click header buttons or quick-access icons by
 * their scene path. Each window appears twice in that list, once as a docked tab and once as a
 * floating window, so most checks pair the two entries.
 */
using System.IO;
using PrideRel;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // The flat desktop UI of a third-person user: windows, tabs, toolbars, line height, options.
    public class PanelTests : EngineTest
    {
        /// <summary>
        /// Matches on both name and type because a window's tab and its floating window share one
        /// PanelName. List.Find returns null when nothing matches, so a misspelled name only fails
        /// later, when the null panel is used.
        /// </summary>
        static ValnodexFramePanel Panel(string name, PanelType type)
        {
            return Manager.FramePanelsList.Find(p => p.PanelName == name && p.Type == type);
        }

        /// <summary>
        /// GetComponentInParent searches the panel itself and then its parents, so this is the
        /// alpha of the closest CanvasGroup. The tests read 1 as drawn and 0 as hidden.
        /// </summary>
        static float Alpha(ValnodexFramePanel panel)
        {
            return panel.GetComponentInParent<CanvasGroup>().alpha;
        }

        /// <summary>
        /// The path "Header/" plus the button's name only finds a button that is a direct child of
        /// the panel's Header object.
        /// </summary>
        static void Click(ValnodexFramePanel panel, string button)
        {
            MouseClick(panel.transform.Find("Header/" + button));
        }

        /// <summary>
        /// Quick-access icons are scene-wide objects named Icon followed by the window's short
        /// name, for example IconOptions for OptionsWindow.
        /// </summary>
        static void ClickIcon(string window)
        {
            MouseClick(GameObject.Find("Icon" + window).transform);
        }

        [Fact]
        public void TheConfiguredWindowsStartOpenOrClosed()
        {
            EnterAsThirdPerson();

            // The 26 entries count tabs, floating windows and toolbars together, so any panel
            // added to the manager changes this number.
            Assert.Equal(26, Manager.FramePanelsList.Count);
            Assert.Equal(4, Manager.FramePanelsList.FindAll(p => p.Type == PanelType.Toolbar && p.State == PanelState.Opened).Count);
            ValnodexFramePanel library = Panel("ObjectLibraryWindow", PanelType.Tab);
            Assert.Equal(PanelState.Opened, library.State);
            // State and alpha are asserted separately because the state field alone does not show
            // what is drawn.
            Assert.Equal(1, Alpha(library));
            ValnodexFramePanel actors = Panel("ActorsWindow", PanelType.Tab);
            Assert.Equal(PanelState.Closed, actors.State);
            Assert.Equal(0, Alpha(actors));
            // Here the floating form of the object library is closed while its tab is open.
            Assert.Equal(PanelState.Closed, Panel("ObjectLibraryWindow", PanelType.Window).State);
        }

        [Fact]
        public void ClosingUnpinningAndPinningMoveAWindowBetweenItsTabAndItsFloatingWindow()
        {
            EnterAsThirdPerson();
            ValnodexFramePanel tab = Panel("ObjectLibraryWindow", PanelType.Tab);
            ValnodexFramePanel window = Panel("ObjectLibraryWindow", PanelType.Window);

            // Unpinning moves the content itself, not just the states: ContentObjectLibrary must
            // then be found under the window's Content child.
            Click(tab, "ButtonUnPin");
            Assert.Equal(PanelState.Opened, window.State);
            Assert.Equal(PanelState.Closed, tab.State);
            Assert.NotNull(window.transform.Find("Content/ContentObjectLibrary"));
            Assert.Equal(1, Alpha(window));

            // Pinning reverses the move, so the same content object is found again under the tab.
            Click(window, "ButtonPin");
            Assert.Equal(PanelState.Closed, window.State);
            Assert.Equal(PanelState.Opened, tab.State);
            Assert.NotNull(tab.transform.Find("Content/ContentObjectLibrary"));

            Click(tab, "ButtonClose");
            Assert.Equal(PanelState.Closed, tab.State);
            Assert.Equal(0, Alpha(tab));
            // Closing also collapses the tab's parent RectTransform to zero height, so a closed
            // tab takes no vertical space in the stack.
            Assert.Equal(0, ((RectTransform)tab.transform.parent).sizeDelta.y);
        }

        [Fact]
        public void OpenTabsLieOneBelowTheOtherEachClosedByItsOwnButton()
        {
            EnterAsThirdPerson();
            // Options and Actors open next to the object library, which is already open, giving
            // three tabs. They are then closed in an order different from the opening order, to
            // show that each close button touches only its own tab.
            ClickIcon("Options");
            ClickIcon("Actors");
            ValnodexFramePanel library = Panel("ObjectLibraryWindow", PanelType.Tab);
            ValnodexFramePanel options = Panel("OptionsWindow", PanelType.Tab);
            ValnodexFramePanel actors = Panel("ActorsWindow", PanelType.Tab);

            Click(actors, "ButtonClose");
            Assert.Equal(PanelState.Closed, actors.State);
            Assert.Equal(PanelState.Opened, options.State);
            Click(library, "ButtonClose");
            Assert.Equal(PanelState.Closed, library.State);
            Assert.Equal(PanelState.Opened, options.State);
            Click(options, "ButtonClose");
            Assert.Equal(PanelState.Closed, options.State);
        }

        [Fact]
        public void AFloatingWindowFollowsTheMouseDraggingItsHeader()
        {
            EnterAsThirdPerson();
            // The panel is unpinned first so that the floating window is the one being dragged.
            Click(Panel("ObjectLibraryWindow", PanelType.Tab), "ButtonUnPin");
            Transform header = Panel("ObjectLibraryWindow", PanelType.Window).transform.Find("Header");
            // The header's starting point is taken in screen pixels so the drag offset can be
            // compared in the same space.
            Vector3 start = Camera.main.WorldToScreenPoint(header.position);
            Input.SetMousePosition(start);
            // One frame with the mouse resting on the header runs before the press, so the press
            // starts over the header.
            EngineHost.Frame();

            // A held mouse button reads 1 on its axis too, as Unity's input manager gives it.
            Input.SetButton("Selection2L", true);
            Input.SetAxis("Selection2L", 1);
            EngineHost.Frame();
            // The mouse moves 100 pixels right and 50 down, since screen y grows upward. This
            // happens in a single frame while the button is held.
            Input.SetMousePosition(start + new Vector3(100, -50, 0));
            EngineHost.Frame();
            Input.SetButton("Selection2L", false);
            Input.SetAxis("Selection2L", 0);
            EngineHost.Frame();

            // The header should move by the same screen offset. The 0.5 pixel tolerance absorbs
            // rounding in the world-to-screen projection.
            Vector3 moved = Camera.main.WorldToScreenPoint(header.position) - start;
            Assert.True(Vector3.Distance(new Vector3(100, -50, 0), moved) < 0.5f, moved.ToString());
        }

        [Fact]
        public void EachQuickAccessIconOpensAndClosesItsWindowUnderTheMouse()
        {
            EnterAsThirdPerson();

            // The object library starts open, its icon on.
            Toggle library = GameObject.Find("IconObjectLibrary").GetComponent<Toggle>();
            // The object library's icon starts on, and one click closes the tab that started open,
            // so the icon toggles.
            Assert.True(library.isOn);
            MouseClick(library.transform);
            Assert.Equal(PanelState.Closed, Panel("ObjectLibraryWindow", PanelType.Tab).State);

            // Each of these icons starts off. A click opens the tab named after the icon plus
            // Window. Closing that tab with its own header button must switch the icon back off,
            // so icon and panel stay in step in both directions.
            foreach (string window in new[] { "SceneGraph", "Inspector", "Views", "Locations", "MediaViewer", "MediaViewer360", "Actors", "Options", "VoIP" })
            {
                Toggle icon = GameObject.Find("Icon" + window).GetComponent<Toggle>();
                MouseClick(icon.transform);
                ValnodexFramePanel tab = Panel(window + "Window", PanelType.Tab);
                Assert.Equal(PanelState.Opened, tab.State);
                Click(tab, "ButtonClose");
                Assert.False(icon.isOn);
            }
        }

        [Fact]
        public void ALineHeightEventResizesAListsCells()
        {
            EnterAsThirdPerson();
            LocationsList list = Manager.GetComponent<LocationsList>();

            // The list has no direct link to the sender and receives the event through UniRx's
            // default broker. A height of 30 is expected to give cells a minimum height of 26.
            MessageBroker.Default.Publish(new UserInterfaceLineHeightEvent { Height = 30 });

            // Only the first LayoutElement found under the list's grid is checked.
            LayoutElement cell = list.grid.GetComponentInChildren<LayoutElement>();
            Assert.Equal(26, cell.minHeight);
        }

        [Fact]
        public void TheFpsToggleShowsAndHidesTheCounter()
        {
            EnterAsThirdPerson();
            // The FPS toggle lives in the options tab, so that tab is opened first.
            ClickIcon("Options");
            Transform toggle = GameObject.Find("ToggleFPS").transform;
            Text counter = Manager.PresenterFlatModeObject.transform.Find("ViewFPS").GetComponent<Text>();
            Assert.False(counter.enabled);

            MouseClick(toggle);
            // Forty frames run before the text is compared, giving the FPSCounter time to produce
            // a reading.
            EngineHost.Frames(40);
            Assert.True(counter.enabled);
            Assert.Equal(counter.GetComponent<FPSCounter>().FramesPerSec.ToString(), counter.text);
            MouseClick(toggle);
            Assert.False(counter.enabled);
        }

        [Fact]
        public void TheHomeButtonLeavesTheRoomAndLoadsTheFirstScene()
        {
            EnterAsThirdPerson();

            MouseClick(GameObject.Find("BtnHome").transform);
            // Four frames let the room be left and the home scene become active before both are
            // checked.
            EngineHost.Frames(4);

            Assert.Null(PhotonNetwork.room);
            Assert.Equal(Scenes.Home, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheScreenshotButtonWritesAFile()
        {
            EnterAsThirdPerson();

            MouseClick(GameObject.Find("BtnScreenshot").transform);

            string shot = Manager.GetComponent<HiResScreenShots>().LastShotPath;
            // Both paths are normalised with GetFullPath. The shot must lie in the screenshots
            // folder under the data path, with a name starting screen_ then the screen's width, x
            // and height, for example screen_1920x1080 on a 1920 by 1080 screen.
            Assert.StartsWith(Path.Combine(Application.dataPath, "screenshots", "screen_" + Screen.width + "x" + Screen.height), Path.GetFullPath(shot));
            // Reads the whole file and compares only its first four bytes, cut out with a range,
            // to a fixed four-byte sequence.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot)[..4]);
        }
    }
}
