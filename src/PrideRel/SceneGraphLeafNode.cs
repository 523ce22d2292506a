/*
 * Tree-browser leaf that shows one scene object's name and highlights it when selected. The
 * browser passes init data by message to uMyGUI_TreeBrowser_InitNode. Only leaf data fills the
 * label and SceneObject, while category data or anything else just logs an error.
 */
using UnityEngine;
using UnityEngine.UI;
using PrideRel;

namespace PrideRel{
	public class SceneGraphLeafNode : MonoBehaviour
	{
		[SerializeField]
		private Text			m_text;

		public GameObject SceneObject;

		public void uMyGUI_TreeBrowser_InitNode(object p_data)
		{
			if (m_text != null )
			{

				// Leaf data names the object and stores it so selection handlers can find it.
				if (p_data is SendMessageInitData)
				{
					var data = (SendMessageInitData)p_data;
					
					m_text.text = data.m_SceneObject.name;

					SceneObject = data.m_SceneObject;

				}//if (p_data is SendMessageInitData)
				else if (p_data is PrideRel.SceneGraphCategoryNode.SendMessageInitData)
				{
					var data = (PrideRel.SceneGraphCategoryNode.SendMessageInitData)p_data;

					Debug.Log("Category leaf node: " + data.m_SceneObject.name);
					
					Debug.LogError("LE_ObjectPrefabNode: uMyGUI_TreeBrowser_InitNode: the category '"
					               + data.m_SceneObject.name + "' is empty and will not be shown correctly!");
				}//else if (p_data is SceneGraphCategoryNode.SendMessageInitData)
				else
				{
					Debug.LogError("LE_ObjectPrefabNode: uMyGUI_TreeBrowser_InitNode: expected p_data to be a LE_ObjectPrefabNode.SendMessageInitData! p_data: " + p_data);
				}//else

			}
			else
			{
				Debug.LogError("LE_ObjectPrefabNode: uMyGUI_TreeBrowser_InitNode: m_text or m_image were not set via inspector!");
			}//else : if (m_text != null)
		}

		public void OnSelected()
		{
			ShowSelection();
			
		}//public void OnSelected()

		


		public void ShowSelection()
		{
			if (m_text != null)
			{
				// Green marks the selected node; HideSelection restores white.
				m_text.color = Color.green;
			}//if (m_text != null)
		}

		public void HideSelection()
		{
			if (m_text != null)
			{
				m_text.color = Color.white;
			}//if (m_text != null)
		}

		/// <summary>
		/// Payload the tree browser hands to each leaf; readonly fields fix it at construction.
		/// </summary>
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
		
	}//public class SceneGraphLeafNode : MonoBehaviour

}
