/*
 * Lists each player in the Photon room as a row with the nickname, a talking indicator and, for
 * other players, two buttons. A player's actor is looked up through the view id player id × 1000 +
 * 1. One button glides the local player's actor onto that actor. The other sends a Teleport RPC,
 * with a random spawn spot taken from the MetaverseLauncher, to the other clients through that
 * actor's view.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ActorsList : UIList <ActorsListCell> {

    GameObject[] spawnSpots;

    public override int NumberOfCells()
    {
        // One row per entry of PhotonNetwork.playerList, and that list includes the local player.
        return PhotonNetwork.playerList.Length;
    }

    public override void UpdateCell(int index, ActorsListCell cell)
    {       
        cell.cellActorName.text = PhotonNetwork.playerList[index].NickName;

        int actorPhotonId = PhotonNetwork.playerList[index].ID;
        // Example: player id 3 gives view id 3001.
        int actorViewId = (actorPhotonId * 1000) + 1;

        PhotonView pv = PhotonView.Find(actorViewId);
        // When no view is found, the indicator keeps whatever colour the cell already had.
        if (pv != null)
        {
            if (pv.GetComponent<ActorNetwork>().RemoteStatusTalking)
                cell.cellActorIsTalking.color = Color.green;
            else
                cell.cellActorIsTalking.color = Color.black;
        }

        // The local player's row hides both buttons, so no one centres on or respawns their own
        // actor from here.
        if (actorPhotonId == PhotonNetwork.player.ID)
        {
            cell.cellFoundActor.gameObject.SetActive(false);
            cell.cellRespawnActor.gameObject.SetActive(false);
        }
        else
        {
            // A reused cell may have been the local player's row, and its listeners are replaced.
            cell.cellFoundActor.gameObject.SetActive(true);
            cell.cellRespawnActor.gameObject.SetActive(true);
            cell.cellFoundActor.onClick.RemoveAllListeners();
            cell.cellFoundActor.onClick.AddListener(() =>
            {
                onCenterViewOnActor(actorPhotonId);
            });
            cell.cellRespawnActor.onClick.RemoveAllListeners();
            cell.cellRespawnActor.onClick.AddListener(() =>
            {
                onRespawnActor(actorPhotonId);
            });
        }
    }	

	public void OnCreateList()
	{            
		if(PhotonNetwork.playerList.Length > 0)
		{
			ClearAllCells();
			Refresh ();
		}
    }

    private void onCenterViewOnActor(int actorPhotonId)
    {
        int actorViewId = (actorPhotonId * 1000) + 1;

        PhotonView targetActorPV = PhotonView.Find(actorViewId);
        // When the view is not found yet, there is nowhere to go.
        if (targetActorPV == null)
            return;

        int playerViewId = (PhotonNetwork.player.ID * 1000) + 1;
        PhotonView playerActorPV = PhotonView.Find(playerViewId);
        Vector3 targetPosition = targetActorPV.transform.position;

        float travelDistance = Vector3.Distance(playerActorPV.gameObject.transform.position, targetPosition);
        // The tween lasts a tenth of the distance in seconds, a steady 10 units per second: 25
        // units away takes 2.5 seconds.
        playerActorPV.gameObject.transform.DOMove(targetPosition, travelDistance * 0.1f);
    }

    private void onRespawnActor(int actorPhotonId)
    {
        Debug.Log("onRespawnActor, actor photon id: " + actorPhotonId);
        int actorViewId = (actorPhotonId * 1000) + 1;

        PhotonView targetActorPV = PhotonView.Find(actorViewId);

        spawnSpots = FindObjectOfType<MetaverseLauncher>().actorSpawnSpots;
        // The integer Random.Range excludes its upper bound, so every index drawn is inside the
        // array.
        GameObject spawnLocation = spawnSpots[Random.Range(0, spawnSpots.Length)];
        Debug.Log("new spawnLocation: " + spawnLocation.transform.position.ToString());
        // PhotonTargets.Others runs Teleport on every client except this one, with the spot's
        // position as its only argument.
        targetActorPV.RPC("Teleport", PhotonTargets.Others, new object[] {
            spawnLocation.transform.position
        });
    }
}
