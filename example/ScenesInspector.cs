// The host's part: the scene graph tree and the inspector of the selected object.
using System;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // The tree browser in the scene graph content, with its leaf and category node prefabs.
        static void BuildSceneGraph(Transform manager)
        {
            // The tree's rows lie one below the other from the top of the content.
            SceneGraphTreeBrowser browser = UI<SceneGraphTreeBrowser>("SceneGraphTree", Stretch(manager.Find("ContentSceneGraph")));
            Stretch(browser.transform).gameObject.AddComponent<VerticalLayoutGroup>();
            Set(browser, "m_leafNodePrefab", TreeNode<SceneGraphLeafNode>("LeafNode"));
            Set(browser, "m_categoryNodePrefab", TreeNode<SceneGraphCategoryNode>("CategoryNode"));
            manager.GetComponent<VALNODEXPanelManager>().SceneGraphBrowser = browser;
        }

        // A node prefab with its label; a category's also has its fold toggle, which turns the toggle's icon.
        static GameObject TreeNode<T>(string name) where T : Component
        {
            // A row: its label over it, a category's behind the fold toggle at its left end.
            T node = UI<T>(name, null);
            ((RectTransform)node.transform).sizeDelta = new Vector2(140, 16);
            RectTransform label = Stretch(UI<Text>("Label", node.transform).transform);
            Set(node, "m_text", label.GetComponent<Text>());
            if (node is SceneGraphCategoryNode)
            {
                label.offsetMin = new Vector2(18, 0);
                SceneGraphCategoryIconRotator rotator = UI<SceneGraphCategoryIconRotator>("Fold", node.transform);
                AnchorAt(rotator.transform, new Vector2(0, 0.5f)).sizeDelta = new Vector2(16, 16);
                rotator.ImageRectTransform = Stretch(UI<Image>("Icon", rotator.transform).transform);
                rotator.gameObject.AddComponent<Toggle>().onValueChanged.AddPersistentListener(rotator, "RotateFromToggleState");
            }
            EngineHost.RegisterPrefab(null, node.gameObject);
            return node.gameObject;
        }

        // From the top of the content: the enabled switch and the name, the static switch, the transform fields with their
        // steppers and the component list, each with its image.
        static void BuildInspector(ValnodexInspectorBrowser inspector)
        {
            Stretch(inspector.transform);
            InspectorContentToolbar toolbar = inspector.gameObject.AddComponent<InspectorContentToolbar>();
            inspector.ObjectEnabled = UI<Toggle>("ObjectEnabled", inspector.transform);
            inspector.ObjectEnabled.onValueChanged.AddListener(inspector.OnChangeSelectedObjectActive);
            toolbar.SwitchIsEnable = AnchorAt(inspector.ObjectEnabled.transform, new Vector2(0, 1));
            inspector.ObjectName = UI<InputField>("ObjectName", inspector.transform);
            inspector.ObjectName.onEndEdit.AddListener(text => inspector.OnChangeSelectedObjectName());
            toolbar.InputObjectName = Anchor(inspector.ObjectName.transform, new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 1));
            inspector.ObjectStatic = UI<Toggle>("ObjectStatic", inspector.transform);
            inspector.ObjectStatic.onValueChanged.AddListener(inspector.OnChangeSelectedObjectStatic);
            RectTransform isStatic = AnchorAt(inspector.ObjectStatic.transform, new Vector2(0, 1));
            isStatic.sizeDelta = new Vector2(16, 16);
            isStatic.anchoredPosition = new Vector2(0, -18);
            foreach (Selectable header in new Selectable[] { inspector.ObjectEnabled, inspector.ObjectName, inspector.ObjectStatic })
            {
                header.gameObject.AddComponent<Image>();
            }

            InspectorController editor = UI<InspectorController>("TransformEditor", inspector.transform);
            RectTransform fields = AnchorAt(editor.transform, new Vector2(0, 1));
            fields.sizeDelta = new Vector2(90, 66);
            fields.anchoredPosition = new Vector2(0, -36);
            Action[] edits = { editor.OnPosX, editor.OnPosY, editor.OnPosZ, editor.OnRotX, editor.OnRotY, editor.OnRotZ, editor.OnScaleX, editor.OnScaleY, editor.OnScaleZ };
            string[] names = { "PosX", "PosY", "PosZ", "RotX", "RotY", "RotZ", "ScaleX", "ScaleY", "ScaleZ" };
            for (int i = 0; i < names.Length; i++)
            {
                // The fields three to a row, each stepper's buttons at its right end.
                InputField field = UI<InputField>(names[i], editor.transform);
                field.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(28, 18);
                AnchorAt(field.transform, new Vector2(0, 1)).anchoredPosition = new Vector2(30 * (i % 3), -22 * (i / 3));
                Action edit = edits[i];
                field.onEndEdit.AddListener(text => edit());
                Set(editor, names[i], field);
                StepperNumericField stepper = UI<StepperNumericField>("Stepper", field.transform);
                Stretch(stepper.transform);
                stepper.SteppedField = field;
                Button up = UI<Button>("Up", stepper.transform);
                up.onClick.AddListener(stepper.OnStepperUpClick);
                Button down = UI<Button>("Down", stepper.transform);
                down.onClick.AddListener(stepper.OnStepperDownClick);
                AnchorAt(up.transform, new Vector2(1, 1)).sizeDelta = new Vector2(8, 9);
                AnchorAt(down.transform, new Vector2(1, 0)).sizeDelta = new Vector2(8, 9);
                up.gameObject.AddComponent<Image>();
                down.gameObject.AddComponent<Image>();
            }
            RectTransform list = Anchor(inspector.InspectorBrowser.grid.transform, new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 1));
            list.sizeDelta = new Vector2(0, 60);
            list.anchoredPosition = new Vector2(0, -106);

            InspectorListCell cell = UI<InspectorListCell>("InspectorListCell", null);
            cell.gameObject.AddComponent<LayoutElement>();
            cell.cellComponentName = UI<Text>("ComponentName", cell.transform);
            cell.TransformField = Node("TransformField", cell.transform, typeof(RectTransform));
            EngineHost.RegisterPrefab(null, cell.gameObject);
            Set(inspector.InspectorBrowser, "cellPrefab", cell);
        }
    }
}
