namespace LE_LevelEditor
{
    using UnityEngine;

    /// <summary>
    /// Contains level editor options that can be modified per-level (has to be on the level creator object, so it doesn't
    /// get removed when the level is saved).
    /// </summary>
    public class LE_ConfigLevel : MonoBehaviour
    {
        /// <summary>
        /// These values are serialized with the level creator object and this class offers no
        /// setters, so they are set in the Inspector.
        /// </summary>
        [SerializeField]
        [Tooltip("If enabled, then objects that have an equal resource path, position, rotation and scale are detected as " +
                  "duplicate. Only one duplicate is saved, the others are destroyed. Users often generate duplicates by clicking " +
                  "the 'duplicate' button or using Ctrl+D.")]
        private bool m_isRemoveDuplicatesOnSave = true;

        /// <summary>
        /// Width and height are independent and not validated here. Nothing keeps the icon square,
        /// so a 512 by 256 icon is allowed.
        /// </summary>
        [SerializeField]
        [Tooltip("The width of the level icon texture that is captured when the 'Render Level Icon' button is clicked.")]
        private int m_levelIconWidth = 256;

        [SerializeField]
        [Tooltip("The height of the level icon texture that is captured when the 'Render Level Icon' button is clicked.")]
        private int m_levelIconHeight = 256;

        /// <summary>
        /// Gets a value indicating whether [remove duplicates on save].
        /// </summary>
        /// <value><c>true</c> if [remove duplicates on save]; otherwise, <c>false</c>.</value>
        public bool IsRemoveDuplicatesOnSave
        {
            get { return this.m_isRemoveDuplicatesOnSave; }
        }

        /// <summary>
        /// Gets the width of the level icon.
        /// </summary>
        /// <value>The width of the level icon.</value>
        public int LevelIconWidth
        {
            get { return this.m_levelIconWidth; }
        }

        /// <summary>
        /// Gets the height of the level icon.
        /// </summary>
        /// <value>The height of the level icon.</value>
        public int LevelIconHeight
        {
            get { return this.m_levelIconHeight; }
        }
    }
}
