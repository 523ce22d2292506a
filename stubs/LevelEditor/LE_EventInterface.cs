// Stand-in for the level editor's LE_LevelEditor.Events (LE_EventInterface and
// LE_ObjectSelectedEvent; the selected object is a GameObject in this project's copy).
using System;
using UnityEngine;

namespace LE_LevelEditor.Events
{
    public class LE_ObjectSelectedEvent : EventArgs
    {
        private readonly GameObject m_selectedObject;

        public GameObject SelectedObject
        {
            get { return m_selectedObject; }
        }

        public LE_ObjectSelectedEvent(GameObject p_selectedObject)
        {
            m_selectedObject = p_selectedObject;
        }
    }

    public static class LE_EventInterface
    {
        public static event EventHandler<LE_ObjectSelectedEvent> OnObjectSelectedInScene;
        // Raised by LE_GUIInterface's load and save buttons.
        public static event EventHandler OnLevelLoadRequested;
        public static event EventHandler OnLevelSaveRequested;

        // Called by the editor (LE_EditorInput's clicks) when an object is selected, or deselected with null.
        public static void SelectObjectInScene(object p_sender, GameObject p_selectedObject)
        {
            if (OnObjectSelectedInScene != null)
            {
                OnObjectSelectedInScene(p_sender, new LE_ObjectSelectedEvent(p_selectedObject));
            }
        }

        internal static void RequestLevelLoad(object p_sender)
        {
            if (OnLevelLoadRequested != null)
            {
                OnLevelLoadRequested(p_sender, EventArgs.Empty);
            }
        }

        internal static void RequestLevelSave(object p_sender)
        {
            if (OnLevelSaveRequested != null)
            {
                OnLevelSaveRequested(p_sender, EventArgs.Empty);
            }
        }
    }
}
