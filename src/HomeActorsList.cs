/*
 * Lists user names as cells with the talking, found and respawn markers hidden. It can also move
 * the local camera toward an actor or send an actor to a random spawn spot, by photon ID. An
 * actor's view ID is taken as its player ID times 1000 plus 1. OnCreateList rebuilds the cells
 * only while the player list is not empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using PrideRel;
using DG.Tweening;

public class HomeActorsList : UIList<ActorsListCell>
{

    public System.Collections.Generic.List<string> userNames;

    GameObject[] spawnSpots;

    public override int NumberOfCells()
    {
        return userNames.Count;
    }

    public override void UpdateCell(int index, ActorsListCell cell)
    {
        cell.cellActorName.text = userNames[index];

        cell.cellActorIsTalking.gameObject.SetActive(false);
        cell.cellFoundActor.gameObject.SetActive(false);
        cell.cellRespawnActor.gameObject.SetActive(false);
    }

    public void OnCreateList()
    {
        if (PhotonNetwork.playerList.Length > 0)
        {
            ClearAllCells();
            Refresh();
        }
    }

    void onCenterViewOnActor(int actorPhotonId)
    {
        // For player 3 this gives view 3001.
        int photonViewId = actorPhotonId * 1000 + 1;
        PhotonView actorPhotonView = PhotonView.Find(photonViewId);

        int myPhotonViewId = PhotonNetwork.player.ID * 1000 + 1;
        PhotonView camPhotonView = PhotonView.Find(myPhotonViewId);

        Vector3 playerLocation = actorPhotonView.transform.position;
        float distance = Vector3.Distance(camPhotonView.gameObject.transform.position, playerLocation);
        // The tween lasts a tenth of the distance in seconds, so 20 units take 2 seconds.
        camPhotonView.gameObject.transform.DOMove(playerLocation, distance * .1f);

    }

    void onRespawnActor(int actorPhotonId)
    {
        //do teleportation here
        Debug.Log("onRespawnActor, actor photon id: " + actorPhotonId);
        int photonViewId = actorPhotonId * 1000 + 1;
        PhotonView actorPhotonView = PhotonView.Find(photonViewId);

        // Random.Range with int bounds excludes the maximum, so the index stays inside the array.
        GameObject newSpawn = spawnSpots[UnityEngine.Random.Range(0, spawnSpots.Length)];
        Debug.Log("new spawnLocation: " + newSpawn.transform.position.ToString());
        // The Teleport call goes to the other clients only, not to this one.
        actorPhotonView.RPC("Teleport", PhotonTargets.Others, newSpawn.transform.position);

    }

}
