/*
 * Spreads the children of this object away from its origin by a shared coefficient, and keeps that
 * coefficient in step across clients over Photon RPC.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplodeMode : Photon.MonoBehaviour
{
    public float explodeCoeff;

    public UnityEngine.UI.Scrollbar scrollbarExplode;

    private float oldExplodeCoeff;
    
    private Vector3 rotationPieces = new Vector3(270, 180, 0);
    private Dictionary<Transform, Vector3> originelPositions = new Dictionary<Transform, Vector3>();

    // Use this for initialization
    void Start()
    {
        // Rest positions are keyed by child, so children sharing a name keep their own.
        for(int i = 0; i < transform.childCount; i++)
        {
            originelPositions[transform.GetChild(i)] = transform.GetChild(i).localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Positions are rewritten only when the coefficient changes, not every frame.
        if(explodeCoeff != oldExplodeCoeff)
        {
            oldExplodeCoeff = explodeCoeff;
            for (int i = 0; i < transform.childCount; i++)
            {
                // Each child's rest position is scaled by 1 + explodeCoeff. For example, 0.5 moves
                // (2,0,0) to (3,0,0), and 0 restores the rest position.
                transform.GetChild(i).localPosition = originelPositions[transform.GetChild(i)] * (1 + explodeCoeff);
            }
        }
    }

    public void setExplodeCoeff(float newCoeff)
    {
        if(explodeCoeff!=newCoeff)
        {
            explodeCoeff = newCoeff;
            // Sent to others only. Receivers set the value without sending it again, so there is
            // no echo loop.
            photonView.RPC("AdjustExplodeCoeff", PhotonTargets.Others, newCoeff);
        }
    }

    [PunRPC]
    void AdjustExplodeCoeff(float newCoeff)
    {
        explodeCoeff = newCoeff;
        scrollbarExplode.value = newCoeff;
    }
}
