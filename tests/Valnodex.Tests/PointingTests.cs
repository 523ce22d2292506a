/*
 * Checks that world-space UI responds to each pointing device the VALNODEXCanvasInputModule
 * serves: the mouse in third person, a first-person desktop user's gaze, and a Vive hand's ray.
 * Every test builds a board placed relative to the pointing transform, and the button's listener
 * counts clicks in the clicks field. The assertions then read that count, the cursor texture or
 * the gaze cursor's position.
 */
using NewtonVR;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using Valnodex.Example;
using Valve.VR;
using Xunit;

namespace Valnodex.Tests
{
    // Point at and click world-space UI with the mouse, the gaze or a Vive hand; cursors.
    public class PointingTests : EngineTest
    {
        /// <summary>
        /// Incremented by every board button's onClick listener. xUnit creates a new test class
        /// instance for each test, so the count starts at zero each time.
        /// </summary>
        int clicks;

        // A world-space board with a 1 m button, facing the way the pointer looks; its canvas raycasts
        // through the input module's camera, as the module sets up the world's canvases.
        Button Board(Transform pointer, Vector3 offset)
        {
            Canvas canvas = Scenes.UI<Canvas>("Board", null);
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.worldCamera = VALNODEXCanvasInputModule.Instance.ControllerCamera;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            // The offset is in the pointer's local frame: (2, 0, 6) means 2 to its right and 6
            // ahead, whichever way it faces.
            canvas.transform.position = pointer.position + pointer.rotation * offset;
            canvas.transform.rotation = pointer.rotation;
            Button button = Scenes.UI<Button>("Button", canvas.transform);
            button.gameObject.AddComponent<Image>();
            ((RectTransform)button.transform).sizeDelta = new Vector2(1, 1);
            // Each onClick adds one, so an assertion on clicks counts exactly the clicks that
            // reached this button.
            button.onClick.AddListener(() => clicks++);
            return button;
        }

        [Fact]
        public void TheMouseOverAWorldButtonShowsItsCursorAndClicksIt()
        {
            EnterAsThirdPerson();
            Camera view = Camera.main;
            Button button = Board(view.transform, new Vector3(2, 0, 6));
            Texture2D hand = new Texture2D(32, 32);
            // The cursor texture to show while over the button. It is checked by reference against
            // Cursor.currentTexture.
            button.gameObject.AddComponent<ValnodexCursorController>().OverCursor = hand;
            // A glare drawn over the button lets the pointer through.
            Scenes.UI<Image>("Glare", button.transform.parent).gameObject.AddComponent<IgnoreRaycast>();

            Input.SetMousePosition(view.WorldToScreenPoint(button.transform.position));
            EngineHost.Frame();
            Assert.Same(hand, Cursor.currentTexture);
            // One press and release of Selection2L counts one click.
            Trigger("Selection2L");
            Assert.Equal(1, clicks);

            // Two units to the right is off the 1 m button, so the cursor is cleared and a further
            // press adds no click.
            Input.SetMousePosition(view.WorldToScreenPoint(button.transform.position + view.transform.right * 2));
            EngineHost.Frame();
            Assert.Null(Cursor.currentTexture);
            Trigger("Selection2L");
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void TheGazeClicksWhatIsInTheMiddleOfTheViewUnderItsCursor()
        {
            EnterWorkshop("ActorType=FirstPerson", "ViewerType=DesktopClassic");
            Button button = Board(Camera.main.transform, new Vector3(0, 0, 3));
            EngineHost.Frames(2);

            // The first selector in the module's list is the gaze here.
            VALNODEXSelectorBase gaze = VALNODEXCanvasInputModule.Instance.InputSelectors[0];
            Assert.True(gaze.CursorRecTrans.gameObject.activeSelf);
            // The board is 3 ahead on the view's axis, so the gaze cursor must sit on the button
            // within 1 cm.
            Assert.True(Vector3.Distance(button.transform.position, gaze.CursorRecTrans.position) < 0.01f);
            Assert.Equal("CursorCross", gaze.CursorRecTrans.GetComponent<Image>().sprite.name);
            Trigger("Selection2L");
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void AViveHandClicksWhatItsRayHits()
        {
            EnterWorkshop("ActorType=FirstPerson", "ViewerType=Vive");
            VALNODEXHand right = VALNODEXPlayer.Instance.RightHand;
            // The board is placed 2 ahead along the turned hand, so only the hand's ray, not the
            // camera's view, decides the click.
            right.transform.rotation = Quaternion.Euler(0, 120, 0);
            EngineHost.Frame();
            Board(right.transform, new Vector3(0, 0, 2));

            // Axis1 is pressed for one frame and released on the next, which must give exactly one
            // click.
            right.Inputs[EVRButtonId.k_EButton_Axis1].Press();
            EngineHost.Frame();
            right.Inputs[EVRButtonId.k_EButton_Axis1].Release();
            EngineHost.Frame();
            Assert.Equal(1, clicks);
        }
    }
}
