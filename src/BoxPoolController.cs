/*
 * Every SpawnInterval seconds after joining a room, the master client asks all clients by RPC to
 * take a box from the shared pool at this object's position.
 */
using UnityEngine;
using System.Collections;

public class BoxPoolController : Photon.PunBehaviour
{
    public PunSmartPoolBridge pool;

    public float SpawnInterval = 1.0f;

    public override void OnJoinedRoom()
    {
        StartCoroutine(DropSomeBox());
    }


    IEnumerator DropSomeBox()
    {
        while (true)
        {
            // This is checked on each pass, so a client that becomes master later starts sending
            // without a restart.
            if (PhotonNetwork.player.IsMasterClient)
            {
                photonView.RPC("PoolBridgeInstantiate", PhotonTargets.All, "BoxPool", transform.position, Quaternion.identity);            
            }

            yield return new WaitForSeconds(SpawnInterval);
        }
    }

    [PunRPC]
    void PoolBridgeInstantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        pool.Instantiate(prefabName, position, rotation);
    }
}
