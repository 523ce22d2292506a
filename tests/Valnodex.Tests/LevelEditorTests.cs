/*
 * Checks the level editor's inputs and its supervisor-only controls. MoveFor holds the given keys
 * for a single frame of one second and returns how far the editor camera moved, so each expected
 * vector is a speed per second. The level-button test hooks the editor's load and save events,
 * which are reached through the type, and unhooks them in finally so the counters cannot run on
 * into other tests. The keyboard test builds a bare node and calls SetState and then CheckState
 * directly.
 */
using System;
using LE_LevelEditor.Events;
using LE_LevelEditor.LEInput;
using PrideRel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // The level editor's keyboard and gaze devices, the supervisor's level buttons, the virtual keyboard panel.
    public class LevelEditorTests : EngineTest
    {
        static Vector3 MoveFor(params KeyCode[] keys)
        {
            Transform camera = UnityEngine.Object.FindObjectOfType<LE_EditorInput>().EditorCamera.transform;
            Vector3 start = camera.position;
            Array.ForEach(keys, k => Input.SetKey(k, true));
            EngineHost.Frame(1f);
            // Releases every key so the next call starts with no input.
            Input.ResetAll();
            return camera.position - start;
        }

        [Fact]
        public void TheKeyboardMovesTheEditorCameraFasterWithShiftAndNotWithOpposingKeys()
        {
            EnterAsThirdPerson();

            // W moves 6 per second forward, LeftArrow and E move left and up, shift multiplies the
            // speed by 5 (S with shift gives -30), and A with D cancel so shift has nothing to
            // scale.
            Assert.Equal(new Vector3(0, 0, 6), MoveFor(KeyCode.W));
            Assert.Equal(new Vector3(-6, 6, 0), MoveFor(KeyCode.LeftArrow, KeyCode.E));
            Assert.Equal(new Vector3(0, 0, -30), MoveFor(KeyCode.S, KeyCode.LeftShift));
            Assert.Equal(Vector3.zero, MoveFor(KeyCode.A, KeyCode.D, KeyCode.RightShift));
        }

        [Fact]
        public void TheGazeDeviceHandsTheCursorAndTheSelectionButtonToTheEditor()
        {
            EnterWorkshop("ActorType=FirstPerson", "ViewerType=MobileVR");
            LE_EditorInput editor = UnityEngine.Object.FindObjectOfType<LE_EditorInput>();

            // Right after entry the gaze cursor is expected at (320, 360).
            Assert.Equal(new Vector3(320, 360, 0), editor.CursorPosition);
            Input.SetButton("Selection2L", true);
            EngineHost.Frame();
            // IsCursorAction follows Selection2L frame by frame.
            Assert.True(editor.IsCursorAction);
            Input.SetButton("Selection2L", false);
            EngineHost.Frame();
            Assert.False(editor.IsCursorAction);
        }

        [Theory]
        [InlineData("Supervisor", true)]
        [InlineData("Normal", false)]
        public void OnlyASupervisorGetsTheLevelButtonsAndTheyReachTheEditor(string account, bool shown)
        {
            // Counters for the two events; the finally block removes the handlers even when an
            // assert throws.
            int loads = 0, saves = 0;
            EventHandler load = (s, e) => loads++, save = (s, e) => saves++;
            LE_EventInterface.OnLevelLoadRequested += load;
            LE_EventInterface.OnLevelSaveRequested += save;
            try
            {
                EnterWorkshop("ActorType=ThirdPerson", "ViewerType=DesktopClassic", "AccountType=" + account);
                GameObject levelLoad = GameObject.Find("LevelLoad"), levelSave = GameObject.Find("LevelSave");
                Assert.Equal(shown, levelLoad != null && levelSave != null);
                if (shown)
                {
                    // The level buttons sit in the Options window, which is opened through the
                    // message broker before the clicks.
                    MessageBroker.Default.Publish(new WindowChangeStateEvent { State = PanelState.Opened, Target = "OptionsWindow" });
                    EngineHost.Frame();
                    Scenes.Click(levelLoad.transform);
                    Scenes.Click(levelSave.transform);
                    Assert.Equal(1, loads);
                    Assert.Equal(1, saves);
                }
            }
            finally
            {
                LE_EventInterface.OnLevelLoadRequested -= load;
                LE_EventInterface.OnLevelSaveRequested -= save;
            }
        }

        [Fact]
        public void TheVirtualKeyboardShowsOnlyWhenSetAndIgnoresBoardAndSelection()
        {
            VirtualKeyboardController keyboard = Scenes.Node("VirtualKeyboard", null, typeof(CanvasGroup), typeof(VirtualKeyboardController)).GetComponent<VirtualKeyboardController>();
            CanvasGroup group = keyboard.GetComponent<CanvasGroup>();

            keyboard.SetState(true);
            // With SetState(true) the keyboard shows; with SetState(false) it stays hidden even
            // when CheckState gets true and the keyboard itself as the selection.
            keyboard.CheckState(false, null);
            Assert.True(keyboard.ActiveState);
            Assert.Equal(1, group.alpha);
            Assert.True(group.blocksRaycasts && group.interactable);

            keyboard.SetState(false);
            keyboard.CheckState(true, keyboard.gameObject);
            Assert.False(keyboard.ActiveState);
            Assert.Equal(0, group.alpha);
            Assert.False(group.blocksRaycasts || group.interactable);
        }
    }
}
