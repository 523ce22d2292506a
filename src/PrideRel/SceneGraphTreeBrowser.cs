using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideRel
{
	/// <summary>
	/// The scene graph's tree view: one node object per Node, made from the leaf or the category
	/// prefab under the browser and given its data by the uMyGUI_TreeBrowser_InitNode message.
	/// A category node's toggle, when on, folds it: the nodes below it are hidden.
	/// </summary>
	public class SceneGraphTreeBrowser : MonoBehaviour
	{
		public class Node
		{
			public readonly object SendMessageData;
			public readonly Node[] Children;

			public Node(object p_sendMessageData, Node[] p_children)
			{
				SendMessageData = p_sendMessageData;
				Children = p_children;
			}
		}

		public class NodeInstantiateEventArgs : EventArgs
		{
			public readonly Node Node;
			public readonly GameObject Instance;

			public NodeInstantiateEventArgs(Node p_node, GameObject p_instance)
			{
				Node = p_node;
				Instance = p_instance;
			}
		}

		public class NodeClickEventArgs : EventArgs
		{
			public readonly Node ClickedNode;

			public NodeClickEventArgs(Node p_clickedNode)
			{
				ClickedNode = p_clickedNode;
			}
		}

		[SerializeField]
		private GameObject m_leafNodePrefab;
		[SerializeField]
		private GameObject m_categoryNodePrefab;

		public event EventHandler<NodeInstantiateEventArgs> OnNodeInstantiate;
		public event EventHandler<NodeClickEventArgs> OnLeafNodePointerDown;

		private readonly List<GameObject> m_nodeInstances = new List<GameObject>();

		public void Clear()
		{
			foreach (GameObject instance in m_nodeInstances)
			{
				Destroy(instance);
			}
			m_nodeInstances.Clear();
		}

		public void BuildTree(Node[] p_nodes)
		{
			Clear();
			BuildNodes(p_nodes);
		}

		// Returns what shows or hides these nodes; below a category they show only while it is unfolded.
		private Action<bool> BuildNodes(Node[] p_nodes)
		{
			Action<bool> show = null;
			foreach (Node node in p_nodes)
			{
				bool isLeaf = node.Children == null || node.Children.Length == 0;
				GameObject instance = (GameObject)Instantiate(isLeaf ? m_leafNodePrefab : m_categoryNodePrefab);
				instance.transform.SetParent(transform, false);
				instance.SendMessage("uMyGUI_TreeBrowser_InitNode", node.SendMessageData, SendMessageOptions.DontRequireReceiver);
				m_nodeInstances.Add(instance);
				show += instance.SetActive;
				if (isLeaf)
				{
					Node clickedNode = node;
					EventTrigger.Entry pointerDown = new EventTrigger.Entry();
					pointerDown.eventID = EventTriggerType.PointerDown;
					pointerDown.callback.AddListener((data) =>
					{
						if (OnLeafNodePointerDown != null)
						{
							OnLeafNodePointerDown(this, new NodeClickEventArgs(clickedNode));
						}
					});
					instance.AddComponent<EventTrigger>().triggers.Add(pointerDown);
				}
				if (OnNodeInstantiate != null)
				{
					OnNodeInstantiate(this, new NodeInstantiateEventArgs(node, instance));
				}
				if (!isLeaf)
				{
					Toggle fold = instance.GetComponentInChildren<Toggle>(true);
					Action<bool> showChildren = BuildNodes(node.Children);
					fold.onValueChanged.AddListener((folded) => showChildren(!folded));
					show += (shown) => showChildren(shown && !fold.isOn);
				}
			}
			return show;
		}
	}
}
