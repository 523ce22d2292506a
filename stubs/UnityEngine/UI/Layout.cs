// Stand-in for Unity's UnityEngine.UI layout components: LayoutElement, LayoutGroup, Horizontal- and VerticalLayoutGroup,
// ContentSizeFitter (engine stand-in, see README). They keep their values; a horizontal or vertical group lays its children out.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_MinWidth = -1f;
        [SerializeField] private float m_MinHeight = -1f;
        [SerializeField] private float m_PreferredHeight = -1f;

        public float minWidth
        {
            get { return m_MinWidth; }
            set { m_MinWidth = value; }
        }

        public float minHeight
        {
            get { return m_MinHeight; }
            set { m_MinHeight = value; }
        }

        public float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    // Lays its active children side by side (horizontal) or one below the other (vertical) from its top left corner,
    // each at its layout element's minimum size (its own size where none is set), after every frame's updates.
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        private void LateUpdate()
        {
            bool vertical = this is VerticalLayoutGroup;
            float offset = 0f;
            foreach (Transform child in transform)
            {
                RectTransform rect = child as RectTransform;
                if (rect == null || !child.gameObject.activeSelf)
                {
                    continue;
                }
                LayoutElement element = child.GetComponent<LayoutElement>();
                Vector2 size = rect.rect.size;
                if (element != null && element.minWidth >= 0f)
                {
                    size.x = element.minWidth;
                }
                if (element != null && element.minHeight >= 0f)
                {
                    size.y = element.minHeight;
                }
                rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0f, 1f);
                rect.sizeDelta = size;
                rect.anchoredPosition = vertical ? new Vector2(0f, -offset) : new Vector2(offset, 0f);
                offset += vertical ? size.y : size.x;
            }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
    }
}
