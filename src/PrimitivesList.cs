/*
 * Keeps a list of spawned networked objects and shows one row per object, labelled with its name.
 * A row's go button requests ownership of the object and glides the local player's first view
 * object to it with DOTween. Its kill button destroys the object over Photon and drops it from the
 * list. Every change to the list calls Refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;

public class PrimitivesList : UIList<PrimitivesListCell>
{
    /// <summary>
    /// The list order is the row order. Rows capture their index, so a removal shifts later rows
    /// and relies on Refresh to rebind them.
    /// </summary>
    private List<GameObject> primitives = new List<GameObject>();
    
    // How many cells should the list have
    public override int NumberOfCells()
    {
        return primitives.Count;
    }

    // Update cell based on index in list 
    public override void UpdateCell(int index, PrimitivesListCell cell)
    {
        // CellpackageName 
        cell.cellLabel.text = Path.GetFileName(primitives[index].name);

        cell.cellGotoPrimitive.onClick.RemoveAllListeners();
        cell.cellGotoPrimitive.onClick.AddListener(() => {
            onGotoPrimitive(index, cell);
        });

        cell.cellKillPrimitive.onClick.RemoveAllListeners();
        cell.cellKillPrimitive.onClick.AddListener(() => {
            onKillPrimitive(index, cell);
        });
    }

    public void AddPrimitive(GameObject newPrimitive)
    {
        primitives.Add(newPrimitive);
        Refresh();
    }

    public void delPrimitive(GameObject primitive)
    {
        primitives.Remove(primitive);
        Refresh();
    }

    public void OnCreateList()
    {
        // The list is rebuilt only when it has entries.
        if (primitives.Count > 0)
        {
            ClearAllCells();
            Refresh();
        }
    }

    private void onGotoPrimitive(int index, PrimitivesListCell cell)
    {
        primitives[index].gameObject.GetComponent<PhotonView>().RequestOwnership();

        // PUN numbers each player's view IDs in blocks of 1000 starting at ID*1000, so this picks
        // the local player's first view; for player 3 that is 3001.
        var myViewId = PhotonNetwork.player.ID * 1000 + 1;
        var photonView = PhotonView.Find(myViewId);


        float distance = Vector3.Distance(photonView.gameObject.transform.position, primitives[index].transform.position);
        // The move takes 0.1 seconds per unit of distance; for example, 20 units takes 2 seconds.
        photonView.gameObject.transform.DOMove(primitives[index].transform.position, distance *0.1f);   
    }

    private void onKillPrimitive(int index, PrimitivesListCell cell)
    {
        GameObject primitive = primitives[index];
        // The networked destroy comes first; delPrimitive then removes the entry and refreshes the
        // rows.
        PhotonNetwork.Destroy(primitive);

        delPrimitive(primitive);
    }
}
