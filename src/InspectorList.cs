/*
 * Lists the components on VALNODEXPanelManager's selected object, one cell each, and shows the
 * transform editor only in the Transform row.
 */
using UnityEngine;
using PrideRel;

public class InspectorList : UIList<InspectorListCell>
{
	public override int NumberOfCells()
	{
		int listLength=0;
		if(VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			// GetComponents is called again in UpdateCell, so indexes line up only while the
			// component set stays the same between the two calls.
			Component[] components=VALNODEXPanelManager.Instance.SelectedObject.GetComponents<Component>();
			listLength=components.Length;
		}
		return listLength;
	}

	public override void UpdateCell(int index, InspectorListCell cell)
	{
		if(VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			Component[] components=VALNODEXPanelManager.Instance.SelectedObject.GetComponents<Component>();
			cell.cellComponentName.text=components[index].GetType().Name;
			// This is an exact type-name match, so a RectTransform gets the 16-high row without
			// the editor.
			if(components[index].GetType().Name=="Transform")
			{
				cell.TransformField.SetActive(true);
				cell.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight=70;
			}
			else 
			{
				cell.TransformField.SetActive(false);
				cell.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight=16;
			}
		}

	}
	public void OnCreateList()
	{
		ClearAllCells();
		Refresh();
	}
}
