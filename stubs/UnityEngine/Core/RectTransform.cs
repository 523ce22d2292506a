// Stand-in for Unity's UnityEngine.RectTransform (engine stand-in, see README): anchors, pivot, size and rect.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition = Vector2.zero;
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z); }
            set
            {
                m_AnchoredPosition = new Vector2(value.x, value.y);
                m_LocalPosition.z = value.z;
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Vector2 offsetMin
        {
            get
            {
                return new Vector2(m_AnchoredPosition.x - m_SizeDelta.x * m_Pivot.x, m_AnchoredPosition.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 current = offsetMin;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
                m_AnchoredPosition = new Vector2(m_AnchoredPosition.x + dx * (1f - m_Pivot.x), m_AnchoredPosition.y + dy * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                return new Vector2(m_AnchoredPosition.x + m_SizeDelta.x * (1f - m_Pivot.x), m_AnchoredPosition.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 current = offsetMax;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
                m_AnchoredPosition = new Vector2(m_AnchoredPosition.x + dx * m_Pivot.x, m_AnchoredPosition.y + dy * m_Pivot.y);
            }
        }

        // The rectangle in local space: the parent rectangle's anchored part plus sizeDelta, around the pivot.
        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta;
                var parentRect = parent as RectTransform;
                if (parentRect != null)
                {
                    Rect p = parentRect.rect;
                    size = new Vector2(p.width * (m_AnchorMax.x - m_AnchorMin.x) + size.x, p.height * (m_AnchorMax.y - m_AnchorMin.y) + size.y);
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // Where the pivot sits, with anchoredPosition zero, in the parent's local space.
        Vector2 AnchorReference()
        {
            var parentRect = parent as RectTransform;
            if (parentRect == null)
            {
                return Vector2.zero;
            }
            Rect p = parentRect.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 r = AnchorReference();
            return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 r = AnchorReference();
            m_AnchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
            m_LocalPosition.z = value.z;
        }

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            var r = src as RectTransform;
            if (r != null)
            {
                m_AnchorMin = r.m_AnchorMin;
                m_AnchorMax = r.m_AnchorMax;
                m_AnchoredPosition = r.m_AnchoredPosition;
                m_SizeDelta = r.m_SizeDelta;
                m_Pivot = r.m_Pivot;
            }
        }
    }
}
