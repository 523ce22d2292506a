using UnityEngine;
using DG.Tweening;

/// <summary>
/// Swings the door open when a player enters the trigger and back when the last player inside leaves.
/// </summary>
public class DoorController : MonoBehaviour {

    public GameObject DoorObject;

    Vector3 DoorRotationDefault;
    public Vector3 DoorRotationAxis = new Vector3(0,1,0);
    public float DoorRotationAngle = 90f;
    int PlayersInside;

    // Use this for initialization
    void Start () {

        // Closed rotation is captured once at start, so the door must be closed then.
        DoorRotationDefault = DoorObject.transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Tags.player && ++PlayersInside == 1)
        {
            Sequence TweenDoor = DOTween.Sequence();
            // Open rotation is absolute, axis times angle, not relative to the closed pose; each
            // event starts a new tween that fights any one still running.
            TweenDoor.Append(DoorObject.transform.DORotate(DoorRotationAxis * DoorRotationAngle, 1));         
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == Tags.player && --PlayersInside == 0)
        {
            Sequence TweenDoor = DOTween.Sequence();
            TweenDoor.Append(DoorObject.transform.DORotate(DoorRotationDefault, 1));
        }
    }
}
