/*
 * Shows the view spots found under the scene object named ViewListContainer as a selectable list,
 * and lets the user create, delete, show and fly to them. OnCreateList must run first, because it
 * fills ViewPropertiesList from the container's children and stores the container that
 * OnViewCreate parents new gizmos to. SelectedIndex is -1 when nothing is selected; it sets the
 * row highlight and the insert and delete positions. Each change clears the cells and rebuilds
 * them with Refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using PrideRel;
using DG.Tweening;

public class ViewsList : UIList<ViewsListCell>
{
    GameObject viewListContainer;

    List<ViewProperties> ViewPropertiesList = new List<ViewProperties>();

    int SelectedIndex = -1;

    public override int NumberOfCells()
    {
        return ViewPropertiesList.Count;
    }

    public override void UpdateCell(int index, ViewsListCell cell)
    {
        cell.cellLabel.text = ViewPropertiesList[index].name;

        // Only the select button's old listeners are dropped before a new one is added that
        // captures this index and cell.
        cell.cellSelect.onClick.RemoveAllListeners();
        cell.cellSelect.onClick.AddListener(() => OnViewSelect(index, cell));

        cell.cellGotoSpot.onClick.AddListener(() => onGotoSpot(index, cell));

        cell.cellShowSpots.onValueChanged.AddListener(a => onShowSpot(index, cell));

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
        viewListContainer = GameObject.Find("ViewListContainer");

        if (viewListContainer != null)
        {
            // Children are read in sibling order, so list index i matches child i.
            ViewPropertiesList.Clear();
            for (int i = 0; i < viewListContainer.transform.childCount; i++)
            {
                ViewPropertiesList.Add(viewListContainer.transform.GetChild(i).gameObject.GetComponent<ViewProperties>());
            }

            // With an empty container the existing cells are left unchanged.
            if (ViewPropertiesList.Count > 0)
            {
                ClearAllCells();
                Refresh();
            }
        }
        else
        {
            Debug.LogWarning("ViewListContainer game object not found !");
        }
    }

    void onGotoSpot(int selectionIndex, ViewsListCell cell)
    {
        SelectedIndex = selectionIndex;

        // Turning the toggle off fires its onValueChanged listener, so onShowSpot also hides this
        // spot.
        cell.cellShowSpots.isOn = false;

        // Finds the local player's view by the ID player*1000+1, so player 3 gives 3001.
        int playerViewId = PhotonNetwork.player.ID * 1000 + 1;

        PhotonView playerView = PhotonView.Find(playerViewId);

        float dist = Vector3.Distance(playerView.gameObject.transform.position, ViewPropertiesList[selectionIndex].GetSpotPosition());

        // Each tween takes one tenth of the distance in seconds, so a spot 30 units away takes 3 s
        // and a distance of zero makes the moves instant.
        Sequence mySequence = DOTween.Sequence();

        // The start callback runs first, then the four joined tweens run together, and the stop
        // callback runs only after they all end.
        mySequence.AppendCallback(playerView.gameObject.GetComponentInChildren<VALNODEXCamera3P>().onStartAutoCam);

        mySequence.Append(playerView.gameObject.transform.DOMove(ViewPropertiesList[selectionIndex].GetSpotPosition(), dist * 0.1f));
        mySequence.Join(playerView.gameObject.transform.DOLocalRotate(ViewPropertiesList[selectionIndex].GetSpotLeftRightRotation(), dist * 0.1f));
        mySequence.Join(playerView.gameObject.GetComponentInChildren<VALNODEXCamera3P>().dummyRotation.transform.DOLocalRotate(ViewPropertiesList[selectionIndex].GetSpotUpDownRotation(), dist * 0.1f));
        mySequence.Join(playerView.gameObject.GetComponentInChildren<VALNODEXCamera3P>().gameObject.GetComponentInChildren<Camera>().transform.DOLocalMove(ViewPropertiesList[selectionIndex].GetSpotZoom(), dist * 0.1f));

        mySequence.AppendCallback(playerView.gameObject.GetComponentInChildren<VALNODEXCamera3P>().onStopAutoCam);
    }

    void onShowSpot(int selectionIndex, ViewsListCell cell)
    {
        // Records the selection without a refresh, so the highlight does not change until the next
        // rebuild.
        SelectedIndex = selectionIndex;

        ViewPropertiesList[selectionIndex].SetSpotVisibility(cell.cellShowSpots.isOn);
    }

    void OnViewSelect(int selectionIndex, ViewsListCell cell)
    {
        // Clicking the selected row again clears the selection.
        if (SelectedIndex != selectionIndex)
            SelectedIndex = selectionIndex;
        else
            SelectedIndex = -1;

        ClearAllCells();
        Refresh();
    }

    public void OnViewCreate()
    {
        int playerViewId = PhotonNetwork.player.ID * 1000 + 1;

        PhotonView playerView = PhotonView.Find(playerViewId);

        // Creates a new gizmo and stores the player's current position, body rotation, pitch pivot
        // rotation and camera offset in it.
        UnityEngine.Object prefab = Resources.Load("SpatialUI/Components/ViewGizmo");
        GameObject newViewGizmo = (GameObject)Instantiate(prefab);
        newViewGizmo.transform.SetParent(viewListContainer.transform, false);
        // The clamp puts the new view before the selected one, or first when nothing is selected.
        // A SelectedIndex of -1 gives 0, and 2 with five views gives 2, which matches the list
        // insert below.
        newViewGizmo.transform.SetSiblingIndex(Math.Max(0, Math.Min(SelectedIndex, ViewPropertiesList.Count)));
        newViewGizmo.name = "New View";

        ViewProperties viewProperties = newViewGizmo.GetComponent<ViewProperties>();

        viewProperties.SetSpotPosition(playerView.gameObject.transform.position);
        viewProperties.SetSpotLeftRightRotation(playerView.gameObject.transform.localEulerAngles);
        viewProperties.SetSpotUpDownRotation(playerView.gameObject.GetComponentInChildren<VALNODEXCamera3P>().dummyRotation.transform.localEulerAngles);
        viewProperties.SetSpotZoom(playerView.gameObject.GetComponentInChildren<VALNODEXCamera3P>().gameObject.GetComponentInChildren<Camera>().transform.localPosition);

        ViewPropertiesList.Insert(Math.Max(0, Math.Min(SelectedIndex, ViewPropertiesList.Count)), viewProperties);

        if (ViewPropertiesList.Count > 0)
        {
            ClearAllCells();
            Refresh();
        }

    }

    public void OnViewDelete()
    {
        if (SelectedIndex >= 0 && SelectedIndex < ViewPropertiesList.Count)
        {                    
            // The gizmo is destroyed at once rather than at the end of the frame. SelectedIndex is
            // kept, so the next view becomes selected, or none if the last view was removed.
            DestroyImmediate(ViewPropertiesList[SelectedIndex].gameObject);
            ViewPropertiesList.RemoveAt(SelectedIndex);

            ClearAllCells();
            Refresh();
        }
    }
}
