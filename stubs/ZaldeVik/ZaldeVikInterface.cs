// Stand-in for the ZaldeVik glasses SDK's ZaldeVikInterface (renamed CastAR SDK; device SDK stand-in, see README).
using System;
using UnityEngine;
using ZaldeVik;
using ZaldeVik.Win32;

// Answers from plain values the host sets. By default no glasses are plugged in (m_nNumVIBs = 0);
// the host plugs a unit in with m_nNumVIBs = 1, a wand on port A with m_bWandPresent, and makes
// the wand tracked with m_bWandTracked, m_WandPose and m_WandResults.
public class ZaldeVikInterface : MonoBehaviour
{
    public int m_nNumVIBs;
    public bool m_bShowPreview;
    public ZaldeVikConfig m_Config = new ZaldeVikConfig();

    public RECT m_FullGameWindowRect = new RECT { left = 0, top = 0, right = 4480, bottom = 1080 };
    public RECT m_FullPreviewRect = new RECT { left = 0, top = 0, right = 1920, bottom = 540 };
    public RECT[] m_GlassesOutputRects =
    {
        new RECT { left = 1920, top = 0, right = 3200, bottom = 720 },
        new RECT { left = 3200, top = 0, right = 4480, bottom = 720 },
    };
    public RECT[] m_GlassesPreviewRects =
    {
        new RECT { left = 0, top = 0, right = 960, bottom = 540 },
        new RECT { left = 960, top = 0, right = 1920, bottom = 540 },
    };
    public TZaldeVikDisplayInfo[] m_DisplayInfo =
    {
        new TZaldeVikDisplayInfo { m_nEyeDisplayWidth = 1280, m_nEyeDisplayHeight = 720 },
        new TZaldeVikDisplayInfo { m_nEyeDisplayWidth = 1280, m_nEyeDisplayHeight = 720 },
    };
    public TZaldeVikDistortionMeshInfo[] m_DistortionMesh = new TZaldeVikDistortionMeshInfo[2];

    public bool m_bWandPresent;
    public bool m_bWandTracked;
    public Matrix4x4 m_WandPose = Matrix4x4.identity;
    public TZaldeVikWandResults m_WandResults;

    private static ZaldeVikInterface s_Instance;

    // The scene's interface, or a new one when the scene has none.
    public static ZaldeVikInterface Instance
    {
        get
        {
            if (s_Instance == null)
            {
                ZaldeVikInterface[] found = FindObjectsOfType<ZaldeVikInterface>();
                s_Instance = found.Length > 0 ? found[0] : new GameObject("ZaldeVikInterface").AddComponent<ZaldeVikInterface>();
            }
            return s_Instance;
        }
    }

    [Serializable]
    public class ZaldeVikConfig
    {
        public float m_flWorldScale = 1.0f;
        public Vector3 m_vWorldTranslation = Vector3.zero;
        public Vector3 m_vWorldRotation = Vector3.zero;
    }

    public void SetTrackingParms(int nPlayerIndex)
    {
        // TZaldeVikTrackingParms carries no value the project sets, so there is nothing to push.
    }

    public TZaldeVikDisplayInfo GetDisplayInfo(int nPlayerIndex)
    {
        return m_DisplayInfo[nPlayerIndex];
    }

    public RECT GetGlassesWindowRect(int nPlayerIndex)
    {
        return m_GlassesOutputRects[nPlayerIndex];
    }

    public RECT GetPreviewWindowRect(int nPlayerIndex)
    {
        return m_GlassesPreviewRects[nPlayerIndex];
    }

    public TZaldeVikDistortionMeshInfo GetDistortionMesh(int nVIBIndex)
    {
        return m_DistortionMesh[nVIBIndex];
    }

    public bool IsPeripheralValid(int player, ECastARVIBPeripheralPorts port)
    {
        return player >= 0 && player < m_nNumVIBs && port == ECastARVIBPeripheralPorts.ZALDEVIK_VIB_PERIPHERAL_PORT_A && m_bWandPresent;
    }

    // As the device answers: false, and the results untouched, unless the wand is there and tracked.
    public bool GetWandResults(int nVIBIndex, ECastARVIBPeripheralPorts port, ref TZaldeVikTrackingParms trackingParms, ref TZaldeVikTrackingResults trackingResults, ref TZaldeVikWandResults wandResults)
    {
        if (!IsPeripheralValid(nVIBIndex, port) || !m_bWandTracked)
        {
            return false;
        }
        trackingResults.m_bCommonResultsValid = true;
        trackingResults.m_CommonResults.m_PoseMatrix.Init(m_WandPose);
        wandResults = m_WandResults;
        return true;
    }
}
