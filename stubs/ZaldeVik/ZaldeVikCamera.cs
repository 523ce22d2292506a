// Stand-in for the ZaldeVik glasses SDK's ZaldeVikCamera (renamed CastAR SDK; device SDK stand-in, see README).
using UnityEngine;

// A player's glasses camera: registers with the scene's renderer; tracking and capture do nothing.
public class ZaldeVikCamera : MonoBehaviour
{
    public int m_nPlayerIndex;

    public virtual void Awake()
    {
        ZaldeVikRenderer renderer = ZaldeVikRenderer.Instance;
        if (renderer != null)
        {
            renderer.RegisterCamera(this);
        }
    }

    public virtual void ZaldeVikTrackingUpdate()
    {
    }

    public virtual void ZaldeVikCapture()
    {
    }
}
