// Stand-in for uMyGUI (the level editor's GUI kit): uMyGUI_TreeBrowser's leaf drag switch and
// the uMyGUI_Draggable component it switches.
using UnityEngine;

namespace uMyGUI
{
    public class uMyGUI_Draggable : MonoBehaviour
    {
    }

    public class uMyGUI_TreeBrowser : MonoBehaviour
    {
        [SerializeField]
        private bool m_allowLeafDrag = true;

        // Enables or disables the draggables of the node objects under the browser.
        public bool AllowLeafDrag
        {
            get { return m_allowLeafDrag; }
            set
            {
                m_allowLeafDrag = value;
                foreach (uMyGUI_Draggable draggable in GetComponentsInChildren<uMyGUI_Draggable>(true))
                {
                    draggable.enabled = value;
                }
            }
        }
    }
}
