/*
 * Drives the scene graph and inspector panels through the engine harness and checks what they show
 * and change. Each test first calls EnterWithAMachine, which sets the machine's pose, publishes
 * open events for both windows on the default message broker, and runs one frame so the panels can
 * build. The tree is read back through Labels and Fold, which find node components under the scene
 * graph browser by the text label beneath them. The inspector's transform fields are reached
 * through Editor. Selection goes either through the level editor event interface or through mouse
 * clicks on leaves and fields.
 */
using System.Linq;
using LE_LevelEditor.Events;
using PrideRel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // The scene graph tree of the world's Root, its categories folding; the inspector of the selected object.
    public class SceneGraphTests : EngineTest
    {
        /// <summary>
        /// Set by EnterWithAMachine. A test that reads it must call that method first, or it is
        /// still null.
        /// </summary>
        GameObject machine;

        /// <summary>
        /// Looked up again on every read, so it reflects the inspector after the latest frame. It
        /// is null if no InspectorController sits under the inspector browser.
        /// </summary>
        static InspectorController Editor
        {
            get { return Manager.InspectorBrowser.GetComponentInChildren<InspectorController>(); }
        }

        // The world's Root holds a machine (an arm with its gripper, and a base); it is given a collider, a body
        // and a pose, and the scene graph's and the inspector's tabs are opened.
        void EnterWithAMachine()
        {
            EnterAsThirdPerson();
            machine = GameObject.Find("Machine");
            machine.AddComponent<BoxCollider>();
            // Kinematic, so physics never moves the machine between frames. Together with the
            // BoxCollider, this gives the component list its three entries.
            machine.AddComponent<Rigidbody>().isKinematic = true;
            // These are the values the field test parses back: position 1.5, 2, -3, Y rotation 90,
            // uniform scale 2.
            machine.transform.position = new Vector3(1.5f, 2, -3);
            machine.transform.eulerAngles = new Vector3(0, 90, 0);
            machine.transform.localScale = new Vector3(2, 2, 2);
            MessageBroker.Default.Publish(new WindowChangeStateEvent { State = PanelState.Opened, Target = "SceneGraphWindow" });
            MessageBroker.Default.Publish(new WindowChangeStateEvent { State = PanelState.Opened, Target = "InspectorWindow" });
            // This frame lets the windows' subscribers build the tree and the inspector before any
            // test reads them.
            EngineHost.Frame();
        }

        void Select(GameObject selected)
        {
            // Selects through the editor's event interface instead of a click. The next frame lets
            // the inspector react before it is read.
            LE_EventInterface.SelectObjectInScene(null, selected);
            EngineHost.Frame();
        }

        static string[] Labels<T>() where T : Component
        {
            // Returns each T node's label in hierarchy order, so categories and leaves come out
            // top to bottom. GetComponentsInChildren without arguments skips inactive objects, so
            // nodes hidden by deactivation drop out.
            return Manager.SceneGraphBrowser.GetComponentsInChildren<T>().Select(n => n.GetComponentInChildren<Text>().text).ToArray();
        }

        [Fact]
        public void RootsNestedChildrenGiveCategoryAndLeafNodes()
        {
            EnterWithAMachine();

            // Machine and Arm have children, so they show as categories. Gripper under Arm and
            // Base under Machine have none, so they show as leaves.
            Assert.Equal(new[] { "Machine", "Arm" }, Labels<SceneGraphCategoryNode>());
            Assert.Equal(new[] { "Gripper", "Base" }, Labels<SceneGraphLeafNode>());
        }

        static Toggle Fold(string category)
        {
            // Throws if no category carries that label, since First has no default. Otherwise it
            // returns the first Toggle under the matching node.
            return Manager.SceneGraphBrowser.GetComponentsInChildren<SceneGraphCategoryNode>().First(n => n.GetComponentInChildren<Text>().text == category).GetComponentInChildren<Toggle>();
        }

        [Fact]
        public void ACategorysToggleFoldsAndUnfoldsTheNodesBelowIt()
        {
            EnterWithAMachine();
            Toggle fold = Fold("Machine");

            // Folding Machine hides every node below it and turns the toggle icon to 270 degrees
            // about Z. The second click restores both.
            MouseClick(fold.transform);
            Assert.Equal(new[] { "Machine" }, Labels<SceneGraphCategoryNode>());
            Assert.Empty(Labels<SceneGraphLeafNode>());
            // The last argument compares to three decimal places, which absorbs float noise in the
            // Euler angle.
            Assert.Equal(270, fold.transform.Find("Icon").localEulerAngles.z, 3);

            MouseClick(fold.transform);
            Assert.Equal(new[] { "Machine", "Arm" }, Labels<SceneGraphCategoryNode>());
            Assert.Equal(new[] { "Gripper", "Base" }, Labels<SceneGraphLeafNode>());
            Assert.Equal(0, fold.transform.Find("Icon").localEulerAngles.z, 3);
        }

        [Fact]
        public void UnfoldingACategoryKeepsAFoldedOneBelowItFolded()
        {
            EnterWithAMachine();

            // Arm is folded, then Machine is folded and unfolded. Arm comes back still folded, so
            // Gripper stays hidden while Base reappears.
            Scenes.Click(Fold("Arm"));
            Scenes.Click(Fold("Machine"));
            Scenes.Click(Fold("Machine"));

            Assert.Equal(new[] { "Machine", "Arm" }, Labels<SceneGraphCategoryNode>());
            Assert.Equal(new[] { "Base" }, Labels<SceneGraphLeafNode>());
        }

        [Fact]
        public void ClickingALeafSelectsItsObjectAndShowsIt()
        {
            EnterWithAMachine();
            // Taken once, in tree order, so index 0 is Gripper and index 1 is Base.
            SceneGraphLeafNode[] leaves = Manager.SceneGraphBrowser.GetComponentsInChildren<SceneGraphLeafNode>();

            MouseClick(leaves[0].transform);
            Assert.Equal("Gripper", Manager.SelectedObject.name);
            MouseClick(leaves[1].transform);

            Assert.Equal("Base", Manager.SelectedObject.name);
            Assert.Equal("Base", Manager.InspectorBrowser.ObjectName.text);
            // The earlier leaf goes back to white and the selected one turns green, so only one
            // label is highlighted.
            Assert.Equal(Color.white, leaves[0].GetComponentInChildren<Text>().color);
            Assert.Equal(Color.green, leaves[1].GetComponentInChildren<Text>().color);
        }

        [Fact]
        public void SelectingAnObjectFillsNameEnabledAndTransformFields()
        {
            EnterWithAMachine();

            Select(machine);

            Assert.Equal("Machine", Manager.InspectorBrowser.ObjectName.text);
            Assert.True(Manager.InspectorBrowser.ObjectEnabled.isOn);
            InspectorController editor = Editor;
            // The nine fields are parsed as floats and compared in position, rotation, scale order
            // against the pose EnterWithAMachine set.
            Assert.Equal(new[] { 1.5f, 2, -3, 0, 90, 0, 2, 2, 2 },
                new[] { editor.PosX, editor.PosY, editor.PosZ, editor.RotX, editor.RotY, editor.RotZ, editor.ScaleX, editor.ScaleY, editor.ScaleZ }.Select(f => float.Parse(f.text)));
        }

        [Fact]
        public void TheHeaderRenamesMakesStaticAndDisablesTheObject()
        {
            EnterWithAMachine();
            Select(machine);

            MouseClick(Manager.InspectorBrowser.ObjectName.transform);
            Scenes.Type(Manager.InspectorBrowser.ObjectName, "Press");
            Assert.False(machine.isStatic);
            // The machine starts non-static, and one click on the static toggle makes it static.
            MouseClick(Manager.InspectorBrowser.ObjectStatic.transform);
            Assert.True(machine.isStatic);
            MouseClick(Manager.InspectorBrowser.ObjectEnabled.transform);

            // The rename is checked only after the later clicks, by which time the name field has
            // lost focus.
            Assert.Equal("Press", machine.name);
            // activeSelf reads the machine's own flag, which the enabled toggle cleared.
            Assert.False(machine.activeSelf);
        }

        // A mouse click selects the field's shown value, which the typed one replaces; a click on another field ends the edit.
        static void Type(InputField field, string text)
        {
            MouseClick(field.transform);
            Input.SetInputString(text);
            // The frame lets the focused field take in the queued text.
            EngineHost.Frame();
        }

        [Fact]
        public void TypingAPositionRotationOrScaleMovesTheObject()
        {
            EnterWithAMachine();
            Select(machine);

            Type(Editor.PosX, "4");
            Type(Editor.RotY, "45");
            Type(Editor.ScaleZ, "3");
            // Without this click, the ScaleZ edit would still be open and its value would not yet
            // be applied.
            MouseClick(Editor.PosY.transform);

            // Only the edited components change: X becomes 4, Y rotation 45 and Z scale 3, while
            // the rest keep their earlier values.
            Assert.Equal(new Vector3(4, 2, -3), machine.transform.position);
            Assert.Equal(45, machine.transform.eulerAngles.y, 3);
            Assert.Equal(new Vector3(2, 2, 3), machine.transform.localScale);
        }

        [Fact]
        public void AStepperClickChangesAValueByItsStep()
        {
            EnterWithAMachine();
            Select(machine);
            InputField posY = Editor.PosY;

            // One click on Up turns 2 into 2.1, a step of 0.1. DeactivateInputField then commits
            // the text to the transform.
            MouseClick(posY.transform.Find("Stepper/Up"));
            Assert.Equal("2.1", posY.text);
            posY.DeactivateInputField();

            // Compared to four decimal places, since 2.1 has no exact float form.
            Assert.Equal(2.1f, machine.transform.position.y, 4);
        }

        [Fact]
        public void TheComponentListShowsEachComponent()
        {
            EnterWithAMachine();

            Select(machine);

            InspectorListCell[] cells = Manager.InspectorBrowser.InspectorBrowser.grid.GetComponentsInChildren<InspectorListCell>();
            // One cell per component, in the object's component order.
            Assert.Equal(new[] { "Transform", "BoxCollider", "Rigidbody" }, cells.Select(c => c.cellComponentName.text));
            // Only the Transform cell shows its transform field.
            Assert.Equal(new[] { true, false, false }, cells.Select(c => c.TransformField.activeSelf));
        }
    }
}
