// Stand-in for the level editor's LE_LevelEditor.UI.LE_GUIInterface: the singleton between the
// editor's logic and its GUI (delegates the GUI sets, buttons the GUI calls).
using System;
using UnityEngine;
using LE_LevelEditor.Core;
using LE_LevelEditor.Events;

namespace LE_LevelEditor.UI
{
    public class LE_GUIInterface : MonoBehaviour
    {
        public class Delegates
        {
            public Action<LE_ObjectMap> SetObjects;
        }

        private static LE_GUIInterface s_instance;

        // The scene's instance; one is made when the scene has none.
        public static LE_GUIInterface Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<LE_GUIInterface>();
                    if (s_instance == null)
                    {
                        s_instance = new GameObject("LE_GUIInterface").AddComponent<LE_GUIInterface>();
                    }
                }
                return s_instance;
            }
        }

        [NonSerialized]
        public Delegates delegates = new Delegates();

        private void Awake()
        {
            if (s_instance == null)
            {
                s_instance = this;
            }
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        public void OnLevelLoadBtn()
        {
            LE_EventInterface.RequestLevelLoad(this);
        }

        public void OnLevelSaveBtn()
        {
            LE_EventInterface.RequestLevelSave(this);
        }
    }
}
