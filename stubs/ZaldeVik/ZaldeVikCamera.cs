// Stand-in for the ZaldeVik glasses SDK's ZaldeVikCamera (renamed CastAR SDK; device SDK stand-in, see README).
using UnityEngine;

// A player's glasses camera: registers with the scene's renderer, keeps the pose of its last
// tracking update and counts its captures.
public class ZaldeVikCamera : MonoBehaviour
{
    public int m_nPlayerIndex;
    public Vector3 m_HeadPosition = Vector3.zero;
    public Quaternion m_HeadOrientation = Quaternion.identity;
    public int m_nCaptureCount;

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
        m_HeadPosition = transform.position;
        m_HeadOrientation = transform.rotation;
    }

    public virtual void ZaldeVikCapture()
    {
        m_nCaptureCount++;
    }
}
