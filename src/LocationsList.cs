/*
 * Shows the children of the scene object named "LocationListContainer" as a selectable list of
 * locations. LocationPropertiesList is kept index-aligned with those children: entry i belongs to
 * child i, and create and delete change both at the same index. SelectedIndex is -1 when nothing
 * is selected. Each change that affects rows clears all cells and rebuilds them through
 * NumberOfCells and UpdateCell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrideRel;

public class LocationsList : UIList<LocationsListCell>
{
	GameObject LocationListContainer;
	List<LocationProperties> LocationPropertiesList = new List<LocationProperties>();  
	private int SelectedIndex = -1;

	public override int NumberOfCells()
	{
		return LocationPropertiesList.Count;
	}

	public override void UpdateCell(int index, LocationsListCell cell)
	{
		// The label comes from the child's name, not from LocationPropertiesList; the two agree
		// because OnCreateList and SetLocationName copy names onto the objects.
		cell.cellLabel.text = LocationListContainer.transform.GetChild(index).name;
		cell.cellGotoLocation.gameObject.SetActive(true);
		cell.cellSelect.onClick.AddListener(() => { OnLocationSelect(index, cell); });
		cell.cellGotoLocation.onClick.AddListener(() => { onLocationGoto(index, cell); });	
		cell.cellShowLocation.onValueChanged.AddListener((a) => { onLocationShow(index, cell); });

		if (index == SelectedIndex)
		{
			cell.cellBackground.color = GuiSkin.colorSelected;
		}
        else
        {
			cell.cellBackground.color = GuiSkin.colorNormal;
		} 
	}
	
	public void OnCreateList()
	{
		LocationListContainer = GameObject.Find("LocationListContainer");
		if (LocationListContainer != null)
		{
			LocationPropertiesList.Clear();
			for (int i = 0; i < LocationListContainer.transform.childCount; i++) {
				// GetComponentInChildren also searches the child itself, and the component found
				// is renamed after the child so that the label and the object name match.
				LocationProperties properties = LocationListContainer.transform.GetChild(i).gameObject.GetComponentInChildren<LocationProperties>();
				properties.SetLocationName(LocationListContainer.transform.GetChild(i).name);
				LocationPropertiesList.Add(properties);
			}
			if (LocationListContainer.transform.childCount > 0)
			{
				ClearAllCells();
				Refresh();
			}
		}
		else
		{
			Debug.LogError("LocationListContainer game object not found !");
		}	
	}

	private void onLocationShow(int selectionIndex, LocationsListCell cell)
	{
		// Toggling visibility also makes that row selected, but no rebuild runs here, so the
		// highlight changes only at the next refresh.
		SelectedIndex = selectionIndex;
		LocationPropertiesList[selectionIndex].SetLocationVisibility(cell.cellShowLocation.isOn);
	}

	private void OnLocationSelect(int selectionIndex, LocationsListCell cell)
	{
		// Clicking the selected row again clears the selection.
		if (SelectedIndex != selectionIndex) {
			SelectedIndex = selectionIndex;
		}
		else {
			SelectedIndex = -1;
		}
		ClearAllCells();
		Refresh();	
	}

	private void onLocationGoto(int spotIndex, LocationsListCell cell)
	{
		// The view ID is derived from the player ID: player 3 looks up view 3001.
		int userControllerID=PhotonNetwork.player.ID*1000+1;
		PhotonView UserController=PhotonView.Find(userControllerID);

		UserController.gameObject.transform.position = LocationListContainer.transform.GetChild(spotIndex).position;
		if (PrideRel.PresenterHoloBoardMode.Instance != null) {
			PrideRel.PresenterHoloBoardMode.Instance.CloseAll();
		}
	}
	
	public void OnLocationCreate()
	{
		int userControllerID=PhotonNetwork.player.ID*1000+1;
		PhotonView UserController=PhotonView.Find(userControllerID);

		UnityEngine.Object prefab = Resources.Load("SpatialUI/Components/LocationGizmo");
		GameObject newLocationGizmo = (GameObject)(Instantiate(prefab));
		
		var gizmoPos = UserController.transform.position;
		// The new marker is placed half a unit above the controller.
		gizmoPos.y += .5f;

		newLocationGizmo.transform.SetParent(LocationListContainer.transform, true);
		// Clamped to [0, childCount]; with nothing selected (-1) the new spot goes first. The same
		// clamp below keeps list and children at the same index.
		newLocationGizmo.transform.SetSiblingIndex(Math.Max(0, Math.Min(SelectedIndex, LocationListContainer.transform.childCount)));

		LocationProperties properties = newLocationGizmo.GetComponent<LocationProperties>();

		properties.SetLocationPosition(gizmoPos);
		properties.SetLocationName("New Location");
		properties.SetLocationVisibility(false);
		LocationPropertiesList.Insert(Math.Max(0, Math.Min(SelectedIndex, LocationPropertiesList.Count)), properties);

		if (LocationListContainer.transform.childCount > 0)
		{
			ClearAllCells();
			Refresh();
		}	
	}
	
	public void OnLocationDelete()
	{
		if (SelectedIndex >= 0 && SelectedIndex < LocationPropertiesList.Count)
		{
			// DestroyImmediate removes the child at once, so the rebuild below reads the shifted
			// children by index. SelectedIndex is kept, so the row that moves into that slot
			// becomes selected, or nothing is selected if the last row was deleted.
			DestroyImmediate(LocationListContainer.transform.GetChild(SelectedIndex).gameObject);
			LocationPropertiesList.RemoveAt(SelectedIndex);
		}
		ClearAllCells();
		Refresh();
	}
}
