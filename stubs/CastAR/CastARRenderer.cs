// Stand-in for the CastAR glasses SDK's CastARRenderer (device SDK stand-in, see README).
using System;
using UnityEngine;

// Keeps each player's camera and, every frame, has it track and capture its eyes. Nothing is
// composited onto the glasses: the eye targets only keep their values.
public class CastARRenderer : MonoBehaviour
{
    public CastARCamera[] m_CastARCameras = new CastARCamera[2];
    public CastARCompositeInfo[] m_CompositeInfo = { new CastARCompositeInfo(), new CastARCompositeInfo() };

    private static CastARRenderer s_Instance;

    public static CastARRenderer Instance
    {
        get
        {
            if (s_Instance == null)
            {
                CastARRenderer[] renderers = FindObjectsOfType<CastARRenderer>();
                if (renderers.Length > 0)
                {
                    s_Instance = renderers[0];
                }
                if (renderers.Length > 1)
                {
                    Debug.LogWarning("Multiple CastARRenderers Found. Using the first!");
                }
            }
            return s_Instance;
        }
    }

    // One target per eye, the size of that player's glasses area.
    private void Awake()
    {
        for (int p = 0; p < m_CompositeInfo.Length; p++)
        {
            CastAR.Win32.RECT r = CastAR.CastARShell.GlassesDesktopRects[p];
            for (int e = 0; e < 2; e++)
            {
                RenderTexture rt = new RenderTexture(r.right - r.left, r.bottom - r.top, 24);
                rt.name = string.Format("RT:{0}:{1}", e, p);
                m_CompositeInfo[p].m_EyeTargets[e] = rt;
            }
        }
    }

    private void LateUpdate()
    {
        for (int p = 0; p < m_CastARCameras.Length; p++)
        {
            if (m_CastARCameras[p] != null)
            {
                m_CastARCameras[p].CastARTrackingUpdate();
                m_CastARCameras[p].CastARCapture();
            }
        }
    }

    // The first camera of a player index is kept; the index is 0 or 1.
    public bool RegisterCamera(CastARCamera cam)
    {
        if (m_CastARCameras[cam.m_nPlayerIndex] != null)
        {
            Debug.LogWarning("Duplicate CastARCameras being registered to the same ID: " + cam.m_nPlayerIndex);
            return false;
        }
        m_CastARCameras[cam.m_nPlayerIndex] = cam;
        return true;
    }

    [Serializable]
    public class CastARCompositeInfo
    {
        public RenderTexture[] m_EyeTargets = new RenderTexture[2];
    }
}
