using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spreads the child pieces outward from the pivot by a shared coefficient, kept in sync across
/// clients.
/// </summary>
public class ExplodeHotte : Photon.MonoBehaviour
{
    public float explodeCoeff;

    public UnityEngine.UI.Scrollbar scrollbarExplode;

    private float oldExplodeCoeff;

    public float multiplier = 1.0F;//x pour amplifier ou multiplier le rayon d'écartement des pieces
    
    private Vector3 rotationPieces = new Vector3(270, 180, 0);
    private Dictionary<Transform, Vector3> originelPositions = new Dictionary<Transform, Vector3>();

    // Use this for initialization
    void Start()
    {
        // Rest positions are keyed by child, so children sharing a name keep their own, and
        // children added later throw in Update.
        for(int i = 0; i < transform.childCount; i++)
        {
            originelPositions[transform.GetChild(i)] = transform.GetChild(i).localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(explodeCoeff != oldExplodeCoeff)
        {
            oldExplodeCoeff = explodeCoeff;
            for (int i = 0; i < transform.childCount; i++)
            {
                // Scales each rest position, so coefficient 0.5 with multiplier 2 doubles every
                // distance; a piece at the pivot never moves.
                transform.GetChild(i).localPosition = originelPositions[transform.GetChild(i)] * (1 + explodeCoeff * multiplier);
            }
        }
    }

    public void setExplodeCoeff(float newCoeff)
    {
        if(explodeCoeff!=newCoeff)
        {
            explodeCoeff = newCoeff;
            // Sent only to others; the receiver updates its scrollbar, which may call back in, but
            // the equality check ends the loop.
            photonView.RPC("AdjustHotteExplodeCoeff", PhotonTargets.Others, newCoeff);
        }
    }

    [PunRPC]
    void AdjustHotteExplodeCoeff(float newCoeff)
    {
        explodeCoeff = newCoeff;
        scrollbarExplode.value = newCoeff;
    }
}
