// Stand-in for the ZaldeVik glasses SDK's native data types (renamed CastAR SDK; device SDK stand-in, see README).
using UnityEngine;

namespace ZaldeVik
{
    // Array lengths use BOTH; (int)eye == 0 is the left eye.
    public enum EZaldeVikEyes
    {
        ZALDEVIK_EYE_LEFT = 0,
        ZALDEVIK_EYE_RIGHT = 1,
        ZALDEVIK_EYE_BOTH = 2,
    }

    public enum EZaldeVikRenderMode
    {
        ZALDEVIK_RENDER_MODE_STENCIL = 0,
    }

    // Wand button bits; the project names none.
    public enum EZaldeVikWandButtons : uint
    {
    }

    // The rename left the CastAR type name with ZaldeVik member names.
    public enum ECastARVIBPeripheralPorts
    {
        ZALDEVIK_VIB_PERIPHERAL_PORT_A = 0,
    }

    public struct TZaldeVikVector2
    {
        public float x;
        public float y;
    }

    public struct TZaldeVikMatrix
    {
        private Matrix4x4 m;

        public void Init(Matrix4x4 matrix)
        {
            m = matrix;
        }

        public Matrix4x4 AsMatrix4x4()
        {
            return m;
        }
    }

    public struct TZaldeVikDistortionInfo
    {
        public double m_flCenterX;
        public double m_flCenterY;
        public double m_flDistortionCoeff0;
        public double m_flDistortionCoeff1;
        public double m_flDistortionCoeff2;
    }

    public struct TZaldeVikDisplayInfo
    {
        public TZaldeVikDistortionInfo m_LeftDistortion;
        public TZaldeVikDistortionInfo m_RightDistortion;
        public EZaldeVikRenderMode m_nRenderMode;
        public int m_nEyeDisplayWidth;
        public int m_nEyeDisplayHeight;
    }

    public struct TZaldeVikDistortionMeshVert
    {
        public TZaldeVikVector2 m_vScreenVert;
        public TZaldeVikVector2 m_vTextureCoord;
    }

    public struct TZaldeVikDistortionMeshIndex
    {
        public int m_nIndex;
    }

    public struct TZaldeVikDistortionMeshInfo
    {
        public int m_nNumVerts;
        public int m_nNumIndexes;
        public TZaldeVikDistortionMeshVert[] m_LeftMeshVerts;
        public TZaldeVikDistortionMeshVert[] m_RightMeshVerts;
        public TZaldeVikDistortionMeshIndex[] m_LeftMeshIndexes;
        public TZaldeVikDistortionMeshIndex[] m_RightMeshIndexes;
    }

    // Passed by ref to the interface; the project sets none of its fields.
    public struct TZaldeVikTrackingParms
    {
    }

    public struct TZaldeVikCommonResults
    {
        public TZaldeVikMatrix m_PoseMatrix;
    }

    public struct TZaldeVikTrackingResults
    {
        public bool m_bCommonResultsValid;
        public TZaldeVikCommonResults m_CommonResults;
    }

    public struct TZaldeVikWandResults
    {
        public int m_nJoystickX;
        public int m_nJoystickY;
        public uint m_nCurrentButtons;
        public uint m_nToggledButtons;
    }
}
