using UnityEngine;

namespace PrideRel
{
	/// <summary>
	/// A container that collapses to no height, giving up its space in the layout, and opens back.
	/// </summary>
	public class UICollapsible : MonoBehaviour
	{
		private float m_openHeight = -1;

		public void Open()
		{
			RectTransform rectTransform = (RectTransform)transform;
			if (m_openHeight >= 0)
			{
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, m_openHeight);
				m_openHeight = -1;
			}
		}

		public void Close()
		{
			RectTransform rectTransform = (RectTransform)transform;
			if (m_openHeight < 0)
			{
				m_openHeight = rectTransform.sizeDelta.y;
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 0);
			}
		}
	}
}
