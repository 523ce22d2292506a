// Stand-in for the CastAR glasses SDK's native entry points, CastARShell (device SDK stand-in, see README).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CastAR
{
    // Answers as a machine with the SDK installed, a game window, and no glasses plugged in
    // (NumVIBs = 0). The host can plug devices in by setting the public values: NumVIBs, what sits on
    // port A, the glasses' desktop rects, the tracking poses and the wand's stick and buttons.
    public static class CastARShell
    {
        public static bool RunningWithDPIScaling = false;
        public static IntPtr StandaloneWindow = new IntPtr(0x10020);
        public static bool InitSucceeds = true;
        public static int NumVIBs = 0;
        public static ECastARVIBPeripheralTypes PortAPeripheral = ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_NONE;
        public static Win32.RECT MainDisplayRect = new Win32.RECT { left = 0, top = 0, right = 1920, bottom = 1080 };
        public static Win32.RECT[] GlassesDesktopRects =
        {
            new Win32.RECT { left = 1920, top = 0, right = 3200, bottom = 720 },
            new Win32.RECT { left = 3200, top = 0, right = 4480, bottom = 720 },
        };

        // Tracking: results are valid only while the host says the glasses (or wand) are tracked.
        public static bool GlassesTracked = false;
        public static Matrix4x4 HeadPose = Matrix4x4.identity;
        public static Matrix4x4 LeftEyeProjection = Matrix4x4.identity;
        public static Matrix4x4 LeftEyeView = Matrix4x4.identity;
        public static Matrix4x4 RightEyeProjection = Matrix4x4.identity;
        public static Matrix4x4 RightEyeView = Matrix4x4.identity;
        public static bool WandTracked = false;
        public static Matrix4x4 WandPose = Matrix4x4.identity;
        public static TCastARWandResults WandResults;

        public static bool Initialized { get; private set; }
        public static int FrameCount { get; private set; }

        private static readonly Dictionary<string, TCastARInterfaceConfig> configs = new Dictionary<string, TCastARInterfaceConfig>();

        public static bool IsRunningWithDPIScaing()
        {
            return RunningWithDPIScaling;
        }

        public static IntPtr GetStandaloneWindow()
        {
            return StandaloneWindow;
        }

        public static bool CastAR_Init(int versionMajor, int versionMinor, int versionRevision, string appName, ECastARInitFlags flags)
        {
            Initialized = InitSucceeds;
            return Initialized;
        }

        public static int CastAR_GetNumVIBs()
        {
            return Initialized ? NumVIBs : 0;
        }

        public static void CastAR_BeginFrame()
        {
            FrameCount++;
        }

        public static void CastAR_ShowDebugWindow(bool show)
        {
        }

        public static void CastAR_Shutdown()
        {
            Initialized = false;
        }

        // Configs are kept by name for the process's life.
        public static bool CastAR_App_ReadInterfaceConfig(string name, out TCastARInterfaceConfig config)
        {
            return configs.TryGetValue(name ?? string.Empty, out config);
        }

        public static bool CastAR_App_WriteInterfaceConfig(string name, ref TCastARInterfaceConfig config)
        {
            configs[name ?? string.Empty] = config;
            return true;
        }

        // A handle is vib * 3 + port, or -1 when nothing of that type sits there.
        public static int CastAR_ActivateVIBPeripheral(int vib, ECastARVIBPeripheralPorts port, ECastARVIBPeripheralTypes type, ECastARActivateFlags flags)
        {
            if (!IsVIB(vib))
            {
                return -1;
            }
            bool present = port == ECastARVIBPeripheralPorts.CASTAR_VIB_PERIPHERAL_PORT_GLASSES
                ? type == ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_GLASSES
                : type == PortAPeripheral && type != ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_NONE;
            return present ? vib * 3 + (int)port : -1;
        }

        public static bool CastAR_GetVIBInfo(int vib, ref TCastARVIBInfo info)
        {
            if (!IsVIB(vib))
            {
                return false;
            }
            info.m_PeripheralInfoPortA.m_ePeripheralType = PortAPeripheral;
            return true;
        }

        public static bool CastAR_Glasses_GetDisplayInfo(int handle, ref TCastARDisplayInfo info)
        {
            if (!IsHandle(handle))
            {
                return false;
            }
            Win32.RECT r = GlassesDesktopRects[handle / 3];
            info.m_DesktopRect = new TCastARRect { m_nX = r.left, m_nY = r.top, m_nWidth = r.right - r.left, m_nHeight = r.bottom - r.top };
            info.m_nEyeDisplayWidth = info.m_DesktopRect.m_nWidth;
            info.m_nEyeDisplayHeight = info.m_DesktopRect.m_nHeight;
            return true;
        }

        // A grid of (h + 1) x (v + 1) vertices, two triangles per cell.
        public static bool CastAR_Glasses_GetDistortionMeshSize(int handle, int subdivisionsH, int subdivisionsV, ref UInt32 numVerts, ref UInt32 numIndexes)
        {
            if (!IsHandle(handle) || subdivisionsH <= 0 || subdivisionsV <= 0)
            {
                return false;
            }
            numVerts = (UInt32)((subdivisionsH + 1) * (subdivisionsV + 1));
            numIndexes = (UInt32)(subdivisionsH * subdivisionsV * 6);
            return true;
        }

        public static bool CastAR_Glasses_CreateDistortionMesh(int handle, Int32 eye, int subdivisionsH, int subdivisionsV, TCastARDistortionMeshVert[] verts, TCastARDistortionMeshIndex[] indexes)
        {
            return IsHandle(handle) && verts != null && indexes != null
                && verts.Length >= (subdivisionsH + 1) * (subdivisionsV + 1) && indexes.Length >= subdivisionsH * subdivisionsV * 6;
        }

        public static bool FindMainDisplayRect(ref Win32.RECT rect)
        {
            rect = MainDisplayRect;
            return true;
        }

        public static Win32.RECT FromCastAR(TCastARRect rect)
        {
            return new Win32.RECT { left = rect.m_nX, top = rect.m_nY, right = rect.m_nX + rect.m_nWidth, bottom = rect.m_nY + rect.m_nHeight };
        }

        public static bool CastAR_Glasses_GetTrackingResults(int handle, ref TCastARTrackingParms parms, ref TCastARTrackingResults results, ref TCastARRenderResults render)
        {
            if (!IsHandle(handle) || !GlassesTracked)
            {
                return false;
            }
            results.m_bCommonResultsValid = true;
            results.m_CommonResults.m_PoseMatrix.Init(HeadPose);
            render.m_LeftEyeProjectionMatrix.Init(LeftEyeProjection);
            render.m_LeftEyeViewMatrix.Init(LeftEyeView);
            render.m_RightEyeProjectionMatrix.Init(RightEyeProjection);
            render.m_RightEyeViewMatrix.Init(RightEyeView);
            return true;
        }

        public static bool CastAR_Wand_GetTrackingResults(int handle, ref TCastARTrackingParms parms, ref TCastARTrackingResults results, ref TCastARWandResults wand)
        {
            if (!IsHandle(handle) || !WandTracked)
            {
                return false;
            }
            results.m_bCommonResultsValid = true;
            results.m_CommonResults.m_PoseMatrix.Init(WandPose);
            wand = WandResults;
            return true;
        }

        // Changes with every CastAR_BeginFrame.
        public static byte CastAR_GetFrameSync(int vib)
        {
            return (byte)(FrameCount & 1);
        }

        // Maps value from [inLow, inHigh] onto [outLow, outHigh] linearly.
        public static float MapRange(float value, float inLow, float inHigh, float outLow, float outHigh)
        {
            return outLow + (value - inLow) * (outHigh - outLow) / (inHigh - inLow);
        }

        private static bool IsVIB(int vib)
        {
            return Initialized && vib >= 0 && vib < NumVIBs && vib < GlassesDesktopRects.Length;
        }

        private static bool IsHandle(int handle)
        {
            return handle >= 0 && IsVIB(handle / 3);
        }
    }
}
