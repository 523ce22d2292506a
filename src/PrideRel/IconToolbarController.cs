/*
 * Sizes a toolbar panel to fit its active icons. Start and each setter of header width, icon size
 * or inset call Recalculate. Recalculate gives every active icon a square LayoutElement minimum,
 * then sizes the panel through its own LayoutElement or, if it has none, through its sizeDelta.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrideRel
{
    public class IconToolbarController : MonoBehaviour
    {
    	[SerializeField]
        public RectTransform ToolbarPanel;
    	
        public int HeaderWidth
        {
            get
            {
                return m_headerWidth;
            }
            set
            {
                m_headerWidth = value;
                Recalculate();
            }
        }

        public int IconSize
        {
            get {
                return m_iconSize;
            }
            set
            {
                m_iconSize = value;
                Recalculate();
            }
        }

        public int IconInset
        {
            get
            {
                return m_iconInset;
            }
            set
            {
                m_iconInset = value;
                Recalculate();
            }
        }
        
        /// <summary>
        /// Setting the list does not recalculate, so call Recalculate afterwards.
        /// </summary>
        public List<RectTransform> IconList
        {
            get
            {
                return m_IconList;
            }
            
            set
            {
                m_IconList = value;
            }
        }

        #region Unity Functions
        // Use this for initialization
        void Start()
        {
            Recalculate();
        }

        // Update is called once per frame
        void Update()
        {

        }

        #endregion

        #region Private Functions

        public void Recalculate()
        {
            // The inset is counted once, not per icon: inset 4, size 32 and header 100 with three
            // active icons give width 100+4+96=200 and height 36.
            float currentWidth = IconInset;
            
            // Every active icon must carry a LayoutElement, since GetComponent is used on it
            // directly.
            foreach (RectTransform rect in m_IconList)
            {
                // Inactive icons take no width and keep their earlier minimums.
                if (rect.gameObject.GetActive())
                {
                    currentWidth += IconSize;

                    rect.GetComponent<LayoutElement>().minWidth = IconSize;
                    rect.GetComponent<LayoutElement>().minHeight = IconSize;
                }
            }

            if (ToolbarPanel.GetComponent<LayoutElement>() != null)
            {
                ToolbarPanel.GetComponent<LayoutElement>().minWidth = HeaderWidth + currentWidth;
                ToolbarPanel.GetComponent<LayoutElement>().minHeight = IconSize + IconInset;
            }
            else
            {
                ToolbarPanel.sizeDelta = new Vector2(HeaderWidth + currentWidth, IconSize + IconInset);
            }
        }
        #endregion

        #region Private Variables
        /// <summary>
        /// Serialized so the values set in the Inspector are what Start lays out.
        /// </summary>
        [SerializeField]
        private int m_headerWidth;
        [SerializeField]
        private int m_iconSize;
        [SerializeField]
        private int m_iconInset;
        [SerializeField]
        private List<RectTransform> m_IconList = new List<RectTransform>();
        #endregion
    }
}
