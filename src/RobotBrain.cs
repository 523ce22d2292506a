/*
 * Animates a robot arm on the master client only. When the room is joined, it looks up five nested
 * axis transforms under Base. It then builds an endlessly looping DOTween sequence of local
 * rotations. Each tween lasts SequenceDuration divided by NumOfSteps, and a joined tween runs
 * alongside the tween appended just before it.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

using LE_LevelEditor;

public class RobotBrain : Photon.PunBehaviour {

    Transform Axis1;
    Transform Axis2;
    Transform Axis3;
    Transform Axis4;
    Transform Axis5;

    List<GameObject> Players = new List<GameObject>();

    public float SequenceDuration = 5f;

    /// <summary>
    /// This divides SequenceDuration to give each tween's length. With SequenceDuration 5, every
    /// tween takes 5 / 5 = 1 second.
    /// </summary>
    float NumOfSteps = 5f;

    // Use this for initialization
    void Start () {
        
	}

    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.player.isMasterClient)
        {
            // Each axis is a child of the one before, so rotating a parent also carries every axis
            // below it.
            Axis1 = transform.FindChild(@"Base/Axis1");
            Axis2 = transform.FindChild(@"Base/Axis1/Axis2");
            Axis3 = transform.FindChild(@"Base/Axis1/Axis2/Axis3");
            Axis4 = transform.FindChild(@"Base/Axis1/Axis2/Axis3/Axis4");
            Axis5 = transform.FindChild(@"Base/Axis1/Axis2/Axis3/Axis4/Axis5");

            Sequence s = DOTween.Sequence();

            // A loop count of -1 repeats the sequence forever.
            s.SetLoops(-1);

            s.Append(Axis1.DOLocalRotate(new Vector3(0f, 0f, 180f), SequenceDuration/NumOfSteps));
            s.Join(Axis2.DOLocalRotate(new Vector3(0f, -90f, 0f), SequenceDuration / NumOfSteps).SetEase(Ease.InOutCubic));
            // This starts the second step only after Axis1 and Axis2 finish. Axis3, Axis4 and
            // Axis5 then turn together, with Axis4 eased.
            s.Append(Axis3.DOLocalRotate(new Vector3(0f, -45f, 0f), SequenceDuration / NumOfSteps));
            s.Join(Axis4.DOLocalRotate(new Vector3(0f, 0f, 90f), SequenceDuration / NumOfSteps).SetEase(Ease.InOutCubic));
            s.Join(Axis5.DOLocalRotate(new Vector3(0f, -90f, 0f), SequenceDuration / NumOfSteps));
            // This holds the pose for half a second before Axis1 and Axis2 rotate back to zero.
            // With the defaults, one loop lasts 1 + 1 + 0.5 + 1 = 3.5 seconds.
            s.AppendInterval(0.5f);
            s.Append(Axis1.DOLocalRotate(new Vector3(0f, 0f, 0f), SequenceDuration / NumOfSteps));
            s.Join(Axis2.DOLocalRotate(new Vector3(0f, 0f, 0f), SequenceDuration / NumOfSteps).SetEase(Ease.InOutCubic));
        }
    }
}
