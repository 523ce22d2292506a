// Stand-in for Unity's UnityEngine.UI layout components: LayoutElement, LayoutGroup, VerticalLayoutGroup,
// ContentSizeFitter (engine stand-in, see README). They keep their values; no layout is computed.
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

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
    }
}
