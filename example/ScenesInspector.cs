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
            SceneGraphTreeBrowser browser = UI<SceneGraphTreeBrowser>("SceneGraphTree", manager.Find("ContentSceneGraph"));
            Set(browser, "m_leafNodePrefab", TreeNode<SceneGraphLeafNode>("LeafNode"));
            Set(browser, "m_categoryNodePrefab", TreeNode<SceneGraphCategoryNode>("CategoryNode"));
            manager.GetComponent<VALNODEXPanelManager>().SceneGraphBrowser = browser;
        }

        // A node prefab with its label; a category's also has its fold toggle, which turns the toggle's icon.
        static GameObject TreeNode<T>(string name) where T : Component
        {
            T node = UI<T>(name, null);
            Set(node, "m_text", UI<Text>("Label", node.transform));
            if (node is SceneGraphCategoryNode)
            {
                SceneGraphCategoryIconRotator rotator = UI<SceneGraphCategoryIconRotator>("Fold", node.transform);
                rotator.ImageRectTransform = UI<Image>("Icon", rotator.transform).rectTransform;
                rotator.gameObject.AddComponent<Toggle>().onValueChanged.AddPersistentListener(rotator, "RotateFromToggleState");
            }
            EngineHost.RegisterPrefab(null, node.gameObject);
            return node.gameObject;
        }

        // The name and enabled header, the transform fields with their steppers, and the component list's cell.
        static void BuildInspector(ValnodexInspectorBrowser inspector)
        {
            InspectorContentToolbar toolbar = inspector.gameObject.AddComponent<InspectorContentToolbar>();
            inspector.ObjectEnabled = UI<Toggle>("ObjectEnabled", inspector.transform);
            inspector.ObjectEnabled.onValueChanged.AddListener(inspector.OnChangeSelectedObjectActive);
            toolbar.SwitchIsEnable = (RectTransform)inspector.ObjectEnabled.transform;
            inspector.ObjectName = UI<InputField>("ObjectName", inspector.transform);
            inspector.ObjectName.onEndEdit.AddListener(text => inspector.OnChangeSelectedObjectName());
            toolbar.InputObjectName = (RectTransform)inspector.ObjectName.transform;
            inspector.ObjectStatic = UI<Toggle>("ObjectStatic", inspector.transform);
            inspector.ObjectStatic.onValueChanged.AddListener(inspector.OnChangeSelectedObjectStatic);

            InspectorController editor = UI<InspectorController>("TransformEditor", inspector.transform);
            Action[] edits = { editor.OnPosX, editor.OnPosY, editor.OnPosZ, editor.OnRotX, editor.OnRotY, editor.OnRotZ, editor.OnScaleX, editor.OnScaleY, editor.OnScaleZ };
            string[] names = { "PosX", "PosY", "PosZ", "RotX", "RotY", "RotZ", "ScaleX", "ScaleY", "ScaleZ" };
            for (int i = 0; i < names.Length; i++)
            {
                // The fields, with their images, three to a row.
                InputField field = UI<InputField>(names[i], editor.transform);
                field.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(28, 18);
                field.GetComponent<RectTransform>().anchoredPosition = new Vector2(30 * (i % 3 - 1), 10 - 22 * (i / 3));
                Action edit = edits[i];
                field.onEndEdit.AddListener(text => edit());
                Set(editor, names[i], field);
                StepperNumericField stepper = UI<StepperNumericField>("Stepper", field.transform);
                stepper.SteppedField = field;
                UI<Button>("Up", stepper.transform).onClick.AddListener(stepper.OnStepperUpClick);
                UI<Button>("Down", stepper.transform).onClick.AddListener(stepper.OnStepperDownClick);
            }

            InspectorListCell cell = UI<InspectorListCell>("InspectorListCell", null);
            cell.gameObject.AddComponent<LayoutElement>();
            cell.cellComponentName = UI<Text>("ComponentName", cell.transform);
            cell.TransformField = Node("TransformField", cell.transform, typeof(RectTransform));
            EngineHost.RegisterPrefab(null, cell.gameObject);
            Set(inspector.InspectorBrowser, "cellPrefab", cell);
        }
    }
}
