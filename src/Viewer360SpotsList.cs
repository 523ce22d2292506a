/*
 * Fills a UI list with one cell per spot found under the scene object named
 * Viewer360ListContainer. OnCreateList collects the spot components, then UpdateCell sets each
 * cell's icon, label and buttons. The buttons either move the local player's object to the spot or
 * open the spot in the 360 viewer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// This class handles the dynamic allocation of cells to fill the Viewer360 UI list of spots.
/// </summary>
public class Viewer360SpotsList : UIList<Viewer360SpotsListCell> {

	public Viewer360SpotsProperties[] viewer360SpotsProperties = new Viewer360SpotsProperties[0];

    // ------------------------------------------------------------------------ EVENTS
	public override int NumberOfCells() {
		return viewer360SpotsProperties.Length;
	}
	
	public override void UpdateCell(int index, Viewer360SpotsListCell cell) {
		// Streamed video spots show the video icon, and all others show the image icon.
		if(viewer360SpotsProperties[index].IsVideoStreaming) {
			cell.cellContentImage.enabled = false;
			cell.cellContentVideo.enabled = true;
		}
		else {
			cell.cellContentImage.enabled = true;
			cell.cellContentVideo.enabled = false;
		}
		
		cell.cellLabel.text = viewer360SpotsProperties[index].name;
		
		// Only localized spots get a visible go-to button.
		if(viewer360SpotsProperties[index].IsLocalized) {
			cell.cellGotoSpot.gameObject.SetActive(true);
			cell.cellGotoSpot.onClick.AddListener(() => { this.onGotoSpot(index, cell); }); // on click add listener
		} else {
			cell.cellGotoSpot.gameObject.SetActive(false);
		}
		
		cell.cellShowContent.onClick.AddListener(() => { this.onShowSpot(index, cell); }); // on click add listener
	}

	public void OnCreateList() {

		GameObject ViewerListContainer = GameObject.Find("Viewer360ListContainer");
		if(ViewerListContainer!=null) {
			// Resize array
			System.Array.Resize( ref viewer360SpotsProperties, ViewerListContainer.transform.childCount );
		
			// Fill the array
			for(int i = 0; i < ViewerListContainer.transform.childCount; i++) {
				// A child without a Viewer360SpotsProperties component leaves a null entry.
				viewer360SpotsProperties[i] = ViewerListContainer.transform.GetChild(i).gameObject.GetComponent<Viewer360SpotsProperties>();
			}
		
			// Create the list
			if (viewer360SpotsProperties.Length > 0)
			{
				// Cells are rebuilt only if at least one spot was found. With no children, the
				// array is emptied but the existing cells stay.
				this.ClearAllCells();
				this.Refresh();
			}
		} else {
			Debug.LogWarning("Viewer360ListContainer game object not found !");
		}
	}
	
	// ------------------------------------------------------------------------ PRIVATE
	
	private void onGotoSpot(int spotIndex, Viewer360SpotsListCell cell) {
		// Player ID times 1000 plus 1. For example, player 3 gives view 3001.
		int playerViewId = (PhotonNetwork.player.ID*1000)+1;
		
		PhotonView playerView = PhotonView.Find(playerViewId);
		
		// Lerp player position to targeted Spot
		float distance = Vector3.Distance(playerView.gameObject.transform.position, viewer360SpotsProperties[spotIndex].GetSpotPosition());
		
		// The sequence starts the camera's auto mode, moves the player, and stops auto mode after
		// the move. The move lasts a tenth of the distance in seconds, so 50 units takes 5
		// seconds.
		Sequence seq = DOTween.Sequence();
		seq.AppendCallback(playerView.gameObject.GetComponentInChildren<PrideRel.VALNODEXCamera3P>().onStartAutoCam);
		seq.Append(playerView.gameObject.transform.DOMove(viewer360SpotsProperties[spotIndex].GetSpotPosition(), distance*0.1f));
		seq.AppendCallback(playerView.gameObject.GetComponentInChildren<PrideRel.VALNODEXCamera3P>().onStopAutoCam);
	}
	
	private void onShowSpot(int spotIndex, Viewer360SpotsListCell cell) {
		PrideRel.VALNODEXPanelManager.Instance.Show360Viewer( viewer360SpotsProperties[spotIndex] );
	}
}
