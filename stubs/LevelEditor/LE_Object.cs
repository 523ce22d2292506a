// Stand-in for the level editor's LE_LevelEditor.Core.LE_Object (an editable object) and its
// edit mode enum, named LE_EditMode in this project's copy.
using UnityEngine;

namespace LE_LevelEditor.Core
{
    public enum LE_EditMode
    {
        None,
        Move,
        Rotate,
        Scale,
        Smart
    }

    public class LE_Object : MonoBehaviour
    {
        [SerializeField]
        private LE_EditMode m_editMode = LE_EditMode.None;

        public LE_EditMode EditMode
        {
            get { return m_editMode; }
            set { m_editMode = value; }
        }
    }
}
