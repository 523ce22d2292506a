/*
 * Shows one row per metaverse definition held by the metaverse manager, with its name, its current
 * player count and its user limit. The player count comes from Photon's room list, matched by room
 * name. The manager's selected index is highlighted green. Clicking a row selects it, sends a web
 * RPC, redraws the list and shows the definition in the MetaverseInfos panel, which must be
 * supplied through SetMetaverseInfos before any click.
 */
using PrideRel;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MetaverseList : UIList<MetaverseListCell>
{
    private MetaverseInfos metaverseInfo;
    private Color colorNormal = GuiSkin.colorNormal;

    // How many cells should the list have
    public override int NumberOfCells()
    {
        return VALNODEXMetaverseManager.Instance.listMetaverseDefinition.Count;
    }

    // Update cell based on index in list 
    public override void UpdateCell(int index, MetaverseListCell cell)
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        int numberOfUsersInRooms = 0;

        // CellpackageName 
        cell.cellMetaverseName.text = VALNODEXMetaverseManager.Instance.listMetaverseDefinition[index].MetaverseName;

        // A room counts only when its name equals the metaverse name, and the last match wins.
        // With no match the count stays 0, so a row reads like "0/20".
        foreach (RoomInfo ri in rooms)
        {
            if (VALNODEXMetaverseManager.Instance.listMetaverseDefinition[index].MetaverseName == ri.Name)
            {
                numberOfUsersInRooms = ri.PlayerCount;
            }
        }
        cell.cellNumUsers.text = numberOfUsersInRooms.ToString()  + "/" + VALNODEXMetaverseManager.Instance.listMetaverseDefinition[index].MetaverseUsersMax.ToString();

        // Cells are pooled and reused, so old listeners are cleared first. Otherwise one click
        // would fire a select for every index the cell ever showed.
        cell.cellMetaverseSelect.onClick.RemoveAllListeners();
        cell.cellMetaverseSelect.onClick.AddListener(() => {
            onClickMetaverseSelect(index);
        });
        if (index == VALNODEXMetaverseManager.Instance.selectedMetaverse)
        {
            cell.cellBackground.color = Color.green;
        }
        else
        {
            cell.cellBackground.color = colorNormal;
        }
    }

    public void OnCreateList()
    {
        // Destroys every existing row, pooled ones included, so Refresh rebuilds them all from the
        // prefab.
        ClearAllCells();

        Refresh();
    }

    private void onClickMetaverseSelect(int roomIndex)
    {
        VALNODEXMetaverseManager.Instance.SelectMetaverse(roomIndex);

        string metaverseName = PrideRel.VALNODEXMetaverseManager.Instance.listMetaverseDefinition[roomIndex].MetaverseName;

        Dictionary<string, object> prop = new Dictionary<string, object>();
        prop.Add("Type", "UpdateRoomList");
        prop.Add("Metaversename", metaverseName);


        // The dictionary carries the request type and the metaverse name; the RPC name argument is
        // empty.
        PhotonNetwork.WebRpc(string.Empty, prop);

        // Redrawing after SelectMetaverse moves the green highlight to the new row.
        Refresh();

        metaverseInfo.CurrentMetaverseProperties = PrideRel.VALNODEXMetaverseManager.Instance.listMetaverseDefinition[roomIndex];
        metaverseInfo.gameObject.SetActive(true);
    }

    public void SetMetaverseInfos(MetaverseInfos _metaverseInfo)
    {
        metaverseInfo = _metaverseInfo;
    }
}
