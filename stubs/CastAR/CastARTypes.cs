// Stand-in for the CastAR glasses SDK's native data types (device SDK stand-in, see README).
using System;
using UnityEngine;

namespace CastAR
{
    [Flags]
    public enum ECastARInitFlags
    {
        CASTAR_INIT_NONE = 0,
        CASTAR_INIT_UNITY = 1,
        CASTAR_INIT_DEBUG_WINDOW = 2,
    }

    // Values index the interface's [vib, port] tables.
    public enum ECastARVIBPeripheralPorts
    {
        CASTAR_VIB_PERIPHERAL_PORT_A = 0,
        CASTAR_VIB_PERIPHERAL_PORT_GLASSES = 1,
    }

    public enum ECastARVIBPeripheralTypes
    {
        CASTAR_VIB_PERIPHERAL_TYPE_NONE = 0,
        CASTAR_VIB_PERIPHERAL_TYPE_WAND = 1,
        CASTAR_VIB_PERIPHERAL_TYPE_GLASSES = 2,
    }

    public enum ECastARActivateFlags
    {
        CASTAR_ACTIVATE_FLAG_NONE = 0,
    }

    public enum ECastARDistortionMeshEyeType
    {
        CASTAR_DMESH_LEFT_EYE = 0,
        CASTAR_DMESH_RIGHT_EYE = 1,
    }

    // Array lengths use BOTH; (int)eye == 0 is the left eye.
    public enum ECastAREyes
    {
        CASTAR_EYE_LEFT = 0,
        CASTAR_EYE_RIGHT = 1,
        CASTAR_EYE_BOTH = 2,
    }

    public enum ECastARRenderMode
    {
        CASTAR_RENDER_MODE_STENCIL = 0,
    }

    public enum EProjectionType
    {
        GL = 0,
    }

    public struct TCastARVector3
    {
        public float x;
        public float y;
        public float z;

        public TCastARVector3(Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        public Vector3 AsVector3()
        {
            return new Vector3(x, y, z);
        }
    }

    public struct TCastARVector2
    {
        public float x;
        public float y;
    }

    public struct TCastARMatrix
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

    // A desktop area as the SDK reports it: origin and size (CastARShell.FromCastAR gives the edges).
    public struct TCastARRect
    {
        public int m_nX;
        public int m_nY;
        public int m_nWidth;
        public int m_nHeight;
    }

    public struct TCastARInterfaceConfig
    {
        public float m_flScale;
        public float m_flZNear;
        public float m_flZFar;
        public TCastARVector3 m_vWorldTranslation;
        public TCastARVector3 m_vWorldRotation;
    }

    public struct TCastARPeripheralInfo
    {
        public ECastARVIBPeripheralTypes m_ePeripheralType;
    }

    public struct TCastARVIBInfo
    {
        public TCastARPeripheralInfo m_PeripheralInfoPortA;
    }

    public struct TCastARDistortionInfo
    {
        public double m_flCenterX;
        public double m_flCenterY;
        public double m_flDistortionCoeff0;
        public double m_flDistortionCoeff1;
        public double m_flDistortionCoeff2;
    }

    public struct TCastARDisplayInfo
    {
        public TCastARRect m_DesktopRect;
        public TCastARDistortionInfo m_LeftDistortion;
        public TCastARDistortionInfo m_RightDistortion;
        public ECastARRenderMode m_nRenderMode;
        public int m_nEyeDisplayWidth;
        public int m_nEyeDisplayHeight;
    }

    public struct TCastARTrackingParms
    {
        public float m_flZNear;
        public float m_flZFar;
        public EProjectionType m_eProjectionType;
        public TCastARMatrix m_mTrackingFromWorld;
    }

    public struct TCastARCommonResults
    {
        public TCastARMatrix m_PoseMatrix;
    }

    public struct TCastARTrackingResults
    {
        public bool m_bCommonResultsValid;
        public TCastARCommonResults m_CommonResults;
    }

    public struct TCastARRenderResults
    {
        public TCastARMatrix m_LeftEyeProjectionMatrix;
        public TCastARMatrix m_LeftEyeViewMatrix;
        public TCastARMatrix m_RightEyeProjectionMatrix;
        public TCastARMatrix m_RightEyeViewMatrix;
    }

    // Wand button bits; the project names none.
    public enum ECastARWandButtons : uint
    {
    }

    public struct TCastARWandResults
    {
        public int m_nJoystickX;
        public int m_nJoystickY;
        public uint m_nCurrentButtons;
        public uint m_nToggledButtons;
    }

    public struct TCastARDistortionMeshVert
    {
        public TCastARVector2 m_vScreenVert;
        public TCastARVector2 m_vTextureCoord;
    }

    public struct TCastARDistortionMeshIndex
    {
        public int m_nIndex;
    }

    public struct TCastARDistortionMeshInfo
    {
        public UInt32 m_nNumVerts;
        public UInt32 m_nNumIndexes;
        public TCastARDistortionMeshVert[] m_LeftMeshVerts;
        public TCastARDistortionMeshVert[] m_RightMeshVerts;
        public TCastARDistortionMeshIndex[] m_LeftMeshIndexes;
        public TCastARDistortionMeshIndex[] m_RightMeshIndexes;
    }
}
