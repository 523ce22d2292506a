/*
 * Resizes a toolbar and the content area below it whenever a UserInterfaceLineHeightEvent is
 * published on the UniRx message broker. The subscription lasts until this object is destroyed.
 * Each event sets the toolbar height to the line height, forwards that height to the toolbar's
 * ContentToolbarController if present, and lowers the content's top edge to sit under the toolbar.
 */
using UnityEngine;
using Valve.VR;
using UniRx;

namespace PrideRel
{
    public class ContentController : MonoBehaviour
    {
    	[SerializeField]
        public RectTransform ToolbarRect;

        [SerializeField]
        public RectTransform ContentRect;
        #region Unity Functions

        private void Start()
        {
            MessageBroker.Default.Receive<UserInterfaceLineHeightEvent>().TakeUntilDestroy(this).Subscribe(OnUserInterfaceLineHeight);
        }

        #endregion

        #region Private Functions
        private void OnUserInterfaceLineHeight(UserInterfaceLineHeightEvent evt)
        {
            int lineHeight = evt.Height;

            // The content is moved only when a toolbar is set.
            if (ToolbarRect != null)
            {
                // Update Pane height
                ToolbarRect.sizeDelta =  new Vector2(0, lineHeight);

                // Update Icon size
                ContentToolbarController toolbarComp = ToolbarRect.GetComponent<ContentToolbarController>();
                if (toolbarComp != null)
                {
                    toolbarComp.SetLineHeight(lineHeight);
                }

                if (ContentRect != null)
                {
                    // offsetMax.y is the top-edge offset; a height of 40 gives -37, so the content
                    // overlaps the toolbar by 3 units.
                    ContentRect.offsetMax = new Vector2(0, -lineHeight + 3);
                }
            }
        }
        #endregion
    }
}
