/*
 * Moves a lift floor down and back up on a loop, and carries players standing on it by pinning
 * their height to the floor. Only the master client finds the floor and runs the tween. On other
 * clients MobileFloor stays null, so the triggers ignore players and the list stays empty.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ElevatorSystem : Photon.PunBehaviour
{
    GameObject MobileFloor;

    public Vector3 FloorLevel = new Vector3(0, 0, 0);
    public Vector3 MinusLevel = new Vector3(0, -7.5f, 0);
    List<GameObject> Players = new List<GameObject>();

    public float ElevationDuration = 5.0f;
    public float PauseDuration = 5.0f;

	// Use this for initialization
	void Start () {

    }
    public override void OnJoinedRoom()
    {
        if(PhotonNetwork.player.isMasterClient)
        {
            MobileFloor = transform.FindChild("MobileFloor").gameObject;

            // Runs an endless cycle of pause, descent, pause, ascent. With the defaults one cycle
            // takes 5+5+5+5 = 20 seconds.
            Sequence seq = DOTween.Sequence().SetLoops(-1);
            seq.AppendInterval(PauseDuration).Append(MobileFloor.transform.DOLocalMove(MinusLevel, ElevationDuration, false).SetEase(Ease.InOutCubic));
            seq.AppendInterval(PauseDuration).Append(MobileFloor.transform.DOLocalMove(FloorLevel, ElevationDuration, false).SetEase(Ease.InOutCubic));
        }
    }

    void FixedUpdate()
    {
        // A player destroyed on the lift (a disconnect) gives no trigger exit, so it is dropped here.
        Players.RemoveAll(player => player == null);
        foreach (GameObject player in Players)
        {
            Vector3 pos = player.transform.position;
            // The floor's local height plus 0.95 becomes the player's height. At MinusLevel, -7.5,
            // that gives -6.55.
            pos.y = MobileFloor.transform.localPosition.y + 0.95f;
            player.GetComponent<Rigidbody>().MovePosition(pos);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(MobileFloor != null && MobileFloor.GetComponent<PhotonView>().isMine && other.tag == Tags.player && !Players.Contains(other.gameObject))
        {
            Debug.Log("yo in");
            Players.Add(other.gameObject);
            // Kinematic, so gravity and collisions don't fight the MovePosition calls in
            // FixedUpdate.
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (MobileFloor != null && MobileFloor.GetComponent<PhotonView>().isMine && other.tag == Tags.player && Players.Contains(other.gameObject))
        {
            Debug.Log("yo out");
            // Physics is restored before the player leaves the list.
            other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            Players.Remove(other.gameObject);
        }
    }
}
