using UnityEngine;
using UnityEngine.UI;

namespace PrideRel
{
	/// <summary>
	/// An inner node of the scene graph browser: an object that has children.
	/// </summary>
	public class SceneGraphCategoryNode : MonoBehaviour
	{
		[SerializeField]
		private Text m_text;

		public void uMyGUI_TreeBrowser_InitNode(object p_data)
		{
			SendMessageInitData data = p_data as SendMessageInitData;
			if (data != null && m_text != null)
			{
				m_text.text = data.m_SceneObject.name;
			}
		}

		public class SendMessageInitData
		{
			public readonly GameObject m_SceneObject;
			public readonly int m_indentLevel;

			public SendMessageInitData(GameObject p_SceneObject, int p_indentLevel)
			{
				m_SceneObject = p_SceneObject;
				m_indentLevel = p_indentLevel;
			}
		}
	}
}
