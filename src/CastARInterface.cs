using UnityEngine;
using System;
using CastAR;

public class CastARInterface : MonoBehaviour
{

    //-----------------------------------------
    // these variables are exposed in the editor
    //-----------------------------------------

    // this detects changes to m_Config and pushes the updated config down
    public bool             m_bUpdateConfig;
    // the number of pairs of AR spectacles connected to this machine
    // each one has it's own rendering camera target
    public int              m_nNumVIBs;
    // toggle the preview at startup
    public bool             m_bShowPreview;
    // show the debug window at startup
    public bool             m_bShowDebug;

    //-----------------------------------------
    // interface config paramaters (serializable)
    //-----------------------------------------

    [System.Serializable]
    public class DeserializedConfig
    {
            public float    m_flWorldScale = 1.0f;
            public float    m_flZNear = 0.10f;
            public float    m_flZFar = 10.0f;
            public Vector3  m_vWorldTranslation = Vector3.zero;
            public Vector3  m_vWorldRotation = Vector3.zero;
    }
    // the currently loaded and deserialized params (savable)
    public DeserializedConfig m_Config = new DeserializedConfig();                                 // Interface configuration data

    //-----------------------------------------
    // internal variables
    //-----------------------------------------

    // static singleton instance
    private static CastARInterface  s_Instance              = null;
    // init flag
    private bool                    m_bInterfaceInit        = false;
    private bool                    m_bInit                 = false;

    private CastAR.TCastARVIBInfo[]                      m_VIBInfo                      = new CastAR.TCastARVIBInfo[2];               // constant model 
    private CastAR.TCastARDisplayInfo[]                  m_DisplayInfo                  = new CastAR.TCastARDisplayInfo[2];                 // constant model info
    private CastAR.TCastARTrackingResults[]              m_TrackingResults              = new CastAR.TCastARTrackingResults[2];           // tracking results
    private CastAR.TCastARRenderResults[]                m_RenderResults                = new CastAR.TCastARRenderResults[2];           // render results
    private bool []                                      m_bTrackingResultsValid        = new bool[2];                         // result valid?
    public CastAR.TCastARTrackingParms[]                m_TrackingParms                = new CastAR.TCastARTrackingParms[2]; // to move
    //                                                                                  
    private int[]                               m_nTrackingInterface           = new int[2];                        // interface to tracking obj
    private int[,]                              m_nWandInterface               = new int[2, 3];                // interface to wand object
    private bool[,]                             m_bWandResultsValid            = new bool[2, 3];              // is wand valid?
    private CastAR.TCastARTrackingResults[,]                     m_WandTrackingResults          = new CastAR.TCastARTrackingResults[2, 3];    // wand tracking results
    private CastAR.TCastARWandResults[,]                         m_WandResults                  = new CastAR.TCastARWandResults[2, 3];            // wand input results
    private CastAR.TCastARDistortionMeshInfo[]                   m_DistortionMesh               = new CastAR.TCastARDistortionMeshInfo[2];    // stereo distortion mesh info
    private int     m_StartFrame;

    // window displaying scene
    public IntPtr              m_WindowHandle          = IntPtr.Zero;                  // the window render will happen into
    public CastAR.Win32.RECT   m_MainDisplayRect       = new CastAR.Win32.RECT();      // the rect of the display where the main game window exists
    public CastAR.Win32.RECT[] m_GlassesOutputRects    = new CastAR.Win32.RECT[2];       // target areas to render to
    public CastAR.Win32.RECT[] m_GlassesPreviewRects   = new CastAR.Win32.RECT[2];       // target windows for previewing    
    public CastAR.Win32.RECT   m_FullGameWindowRect    = new CastAR.Win32.RECT();      // the union of the output rects + preview rects
    public CastAR.Win32.RECT   m_FullPreviewRect       = new CastAR.Win32.RECT();      // if we have previews, the union of them shrunk to the display

    private const int m_nDistortionNumSubdivisionsHorizontal = 32;
    private const int m_nDistortionNumSubdivisionsVertical = 32;

    //-----------------------------------------
    // methods
    //-----------------------------------------

    // singleton
    public static CastARInterface Instance
    {
        get
        {
            // Instance required for the app to work, so make one if it doesn't exist
            if (s_Instance == null)
            {
                // search for an instance of this class in the current scene
                CastARInterface[] Interfaces = FindObjectsOfType<CastARInterface>();

                if (Interfaces.Length > 0)
                {
                    // we found one, and we could've found more, but we only want one
                    s_Instance = Interfaces[0];
                }

                if (Interfaces.Length > 1)
                    Debug.LogWarning("Multiple CastARInterfaces Found. Using the first!");
            }
            
            // when we call Instance in some awake method, this will return NULL
            return s_Instance;
        }
    }
    
    // -------------------------------------
    // main startup and and shutdown code
    
    // just in case
    public string m_szConfigName = string.Empty;                    // The user settings name
    
    void Awake()
    {
        // Stop before any window or SDK work when the process runs DPI-scaled, so the pixel rects
        // later read from the SDK are never applied to a scaled window. m_bInit stays false, so
        // Update and the result getters do nothing.
        if (CastAR.CastARShell.IsRunningWithDPIScaing())
        {
            Debug.LogError("Unity is running in DPI Scaled Mode. Please disable this in the windows app compatibility settings.");
            return;
        }

        // we must reference a rendering api device first
        m_WindowHandle = DetectWindow();
        
        // Without a window handle nothing can be positioned, so the object is deactivated and the
        // app asked to quit rather than left half started.
        if (m_WindowHandle == IntPtr.Zero)
        {
            Debug.LogError("Unable to find game window.");
            gameObject.SetActive (false);
            Application.Quit();
            return;
        }

        // Command line flags are read before the init flags are built, so "-castardebug" can still
        // turn on the debug window passed to CastAR_Init.
        ParseArguments();

        // setup our flags
        CastAR.ECastARInitFlags eFlags = (CastAR.ECastARInitFlags.CASTAR_INIT_UNITY);
        eFlags = eFlags | (m_bShowDebug ? CastAR.ECastARInitFlags.CASTAR_INIT_DEBUG_WINDOW : CastAR.ECastARInitFlags.CASTAR_INIT_NONE);
        
        // now we can start the rest of the api
        try
        {
            // this returns a different code for HMD vs non-HMD, but we don't care
            m_bInterfaceInit = CastAR.CastARShell.CastAR_Init(0, 4, 5, "unity", eFlags);

            if (!m_bInterfaceInit)
            {
                Debug.LogError("CastAR: could not initialize");
                return;
            }
        } catch (DllNotFoundException Exp) {
            // A missing native library is logged and startup stops with m_bInterfaceInit false, so
            // OnApplicationQuit will not call into the SDK.
            Debug.Log ("Failed to load CastAR SDK: " + Exp.Message);
            return;
        };

        // read the interface config and store it for now
        ReadConfig();

        // find out how many vibs there are
        m_nNumVIBs = CastAR.CastARShell.CastAR_GetNumVIBs();

        // With zero VIBs every later loop would do nothing and the window rects would stay empty,
        // so startup stops here.
        if (m_nNumVIBs == 0)
        {
            Debug.LogError("CastAR: no VIBs detected");
            return;
        }

        // for each vib
        for (int i = 0; i < m_nNumVIBs; i++)
        {
            // setup for glasses tracking
            m_nTrackingInterface[i] = -1;
            // Handles are reset to -1 first so IsPeripheralValid reports false for any port that
            // is never activated below.
            m_bTrackingResultsValid[i] = false;

            // setup for wand tracking
            for (int j = 0; j < 3; j++)
            {
                m_nWandInterface[i, j] = -1;
                m_bWandResultsValid[i, j] = false;
            }

            // create an interface to the tracking object so we can read the player tracking data
            if (!InitCastARGlassesTracking(i))
            {
                Debug.LogError ("Could Not Create Tracking " + i);
                return;
            }

            // create an interface to the player info object so we can read the player specific data
            // we do this after the tracking interface so we can default it if the tracking data has changed
            if (!GetCastARPlayerInfo(i))
            {
                Debug.LogError("Could Not Get Player Info " + i);
                return;
            }

            // detect if we have a wand on port a
            if (m_VIBInfo[i].m_PeripheralInfoPortA.m_ePeripheralType == CastAR.ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_WAND)
            {
                // create an interface to the wand object so we can read the wand tracking data
                if (!InitCastARWandTracking(i, CastAR.ECastARVIBPeripheralPorts.CASTAR_VIB_PERIPHERAL_PORT_A))
                {
                    // wand failed to init
                }
            }
        }

        // now do all the windowing calculations based on what we found
        if (!DoWindowCalculations())
        {
            // failed to find all the correct windows
            // abort!
            return;
        }

        // start frame is the current frame
        m_StartFrame = Time.frameCount;
        // m_bInit is set only after every step above has succeeded; any early return leaves Update
        // and the result getters inert.
        m_bInit      = true;
    }
    
    // we must do this after the window and camera has definitely been init'd, or else our window
    void Update ()
    {
        // Every early return in Awake leaves this false, and then no frame is begun and no window
        // is moved.
        if (!m_bInit)
            return;
        
        int nFrame = Time.frameCount - m_StartFrame;

        // Repositioning happens once, two frames after startup, when the window and camera already
        // exist; moving it during Awake could be undone by later window setup.
        if (nFrame == 2)
        {
            // move the windows around
            DoWindowPositioning();
        }

        // The flag is cleared before writing, so one editor toggle causes exactly one push of
        // m_Config.
        if (m_bUpdateConfig)
        {
            m_bUpdateConfig = false;
            UpdateConfig();
        }

        // begin the current frame of rendering
        CastAR.CastARShell.CastAR_BeginFrame();
    }

    void  OnApplicationQuit()
    {
        // Shutdown runs only when CastAR_Init succeeded; it is also skipped when the DLL could not
        // load.
        if (m_bInterfaceInit)
        {
            CastAR.CastARShell.CastAR_ShowDebugWindow(false);

            CastAR.CastARShell.CastAR_Shutdown();

            m_bInterfaceInit = false;
        }

        // no render
        m_bInit = false;
    }
    
    // ---------------------------
    // startup methods
    
    // get the window rect for the camera's unity window
    IntPtr DetectWindow()
    {
        return CastAR.CastARShell.GetStandaloneWindow();
        
    }
    
    // parse command line args
    void ParseArguments()
    {
        string[] args = System.Environment.GetCommandLineArgs();
        
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i].ToLower())
            {
            // ==================================
                case "-castarpreview":
                    m_bShowPreview = true;
                    break;

                // ==================================
                case "-castardebug":
                    m_bShowDebug = true;
                    break;
            }
        }
    }

	private void ReadConfig()
    {
        CastAR.TCastARInterfaceConfig Config;

        // If no saved config can be read, the defaults in m_Config are written out, so a config
        // exists for the next run.
        if (CastAR.CastARShell.CastAR_App_ReadInterfaceConfig(m_szConfigName, out Config))
        {
            m_Config = new DeserializedConfig();
            m_Config.m_flWorldScale = Config.m_flScale;
            m_Config.m_flZNear = Config.m_flZNear;
            m_Config.m_flZFar = Config.m_flZFar;
            m_Config.m_vWorldTranslation = Config.m_vWorldTranslation.AsVector3();
            m_Config.m_vWorldRotation = Config.m_vWorldRotation.AsVector3();
        }
        else
        {
            // UpdateConfig writes the current m_Config, which on this path still holds the field
            // defaults (scale 1, near 0.1, far 10).
            UpdateConfig();
        }
    }

    private void UpdateConfig()
    {
        CastAR.TCastARInterfaceConfig Config;
        Config.m_flScale = m_Config.m_flWorldScale;
        Config.m_flZNear = m_Config.m_flZNear;
        Config.m_flZFar = m_Config.m_flZFar;
        Config.m_vWorldTranslation = new CastAR.TCastARVector3(m_Config.m_vWorldTranslation);
        Config.m_vWorldRotation = new CastAR.TCastARVector3(m_Config.m_vWorldRotation);

        if (!CastAR.CastARShell.CastAR_App_WriteInterfaceConfig(m_szConfigName, ref Config))
        {
            Debug.Log("CastAR: Could not update interface config");
        }
    }

    bool InitCastARGlassesTracking(int nPlayerIndex)
    {
        // this is done on a parse model to rehydrate it into a live model that is running
        CastAR.ECastARActivateFlags eActivateFlags = (CastAR.ECastARActivateFlags.CASTAR_ACTIVATE_FLAG_NONE);

        // -1 means the activation failed; the handle is stored before the check, so the failure
        // value stays visible to later calls.
        m_nTrackingInterface[nPlayerIndex] = CastAR.CastARShell.CastAR_ActivateVIBPeripheral(nPlayerIndex, CastAR.ECastARVIBPeripheralPorts.CASTAR_VIB_PERIPHERAL_PORT_GLASSES, CastAR.ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_GLASSES, eActivateFlags);

        if (m_nTrackingInterface[nPlayerIndex] == -1)
        {
            Debug.LogError("CastAR: could not create tracking interface for glasses");
            return false;
        }
        
        // initailize the parameters we use to pass the tracking object
        m_TrackingParms[nPlayerIndex] = new CastAR.TCastARTrackingParms();
        
        // create a results object
        m_TrackingResults[nPlayerIndex] = new CastAR.TCastARTrackingResults();
        m_RenderResults[nPlayerIndex] = new CastAR.TCastARRenderResults();

        // ok
        return true;
    }
    
    /// <summary>
    /// Must run after InitCastARGlassesTracking, because the display and distortion queries use
    /// m_nTrackingInterface for this index.
    /// </summary>
    bool GetCastARPlayerInfo(int nPlayerIndex)
    {
        bool bResult;

        // read out the vib data
        CastAR.TCastARVIBInfo VIBInfo = new CastAR.TCastARVIBInfo();

        // get the vib info
        bResult = CastAR.CastARShell.CastAR_GetVIBInfo(nPlayerIndex, ref VIBInfo);

        if (!bResult)
        {
            Debug.LogError("CastAR: could not get vib info");
            return false;
        }

        m_VIBInfo[nPlayerIndex] = VIBInfo;

        // read out the display data
        CastAR.TCastARDisplayInfo DisplayInfo = new CastAR.TCastARDisplayInfo();

        // get the display info
        bResult = CastAR.CastARShell.CastAR_Glasses_GetDisplayInfo(m_nTrackingInterface[nPlayerIndex], ref DisplayInfo);

        if (!bResult)
        {
            Debug.LogError("CastAR: could not get display info");
            return false;
        }

        m_DisplayInfo[nPlayerIndex] = DisplayInfo;

        // setup our distortion mesh buffers
        UInt32 nNumMeshVerts = 0;
        // These sizes are filled in by the SDK for the 32x32 subdivision grid and then used to
        // size the buffers below. The same subdivision values must be passed to both the size
        // query and the create calls, or the buffers will not match.
        UInt32 nNumMeshIndices = 0;

        // use a newer and more flexible system to get the distortion mesh to save us from setting it up
        bResult = CastAR.CastARShell.CastAR_Glasses_GetDistortionMeshSize(
            m_nTrackingInterface [nPlayerIndex],
            m_nDistortionNumSubdivisionsHorizontal,
            m_nDistortionNumSubdivisionsVertical,
            ref nNumMeshVerts,
            ref nNumMeshIndices);

        if (!bResult)
        {
            Debug.LogError ("CastAR: Failed to get the proper distortion mesh container size");
            return false;
        }

        // now set our distortion mesh info by initializing it with everything we need
        m_DistortionMesh[nPlayerIndex].m_nNumVerts = nNumMeshVerts;
        m_DistortionMesh[nPlayerIndex].m_nNumIndexes = nNumMeshIndices;
        // Each eye gets its own buffers with identical vertex and index counts, so both eyes share
        // one mesh layout.
        m_DistortionMesh[nPlayerIndex].m_LeftMeshVerts = new CastAR.TCastARDistortionMeshVert[nNumMeshVerts];
        m_DistortionMesh[nPlayerIndex].m_RightMeshVerts = new CastAR.TCastARDistortionMeshVert[nNumMeshVerts];
        m_DistortionMesh[nPlayerIndex].m_LeftMeshIndexes = new CastAR.TCastARDistortionMeshIndex[nNumMeshIndices];
        m_DistortionMesh[nPlayerIndex].m_RightMeshIndexes = new CastAR.TCastARDistortionMeshIndex[nNumMeshIndices];

        // actually fill out our new newly sized buffers
        bResult = CastAR.CastARShell.CastAR_Glasses_CreateDistortionMesh(
            m_nTrackingInterface [nPlayerIndex],
            (Int32)CastAR.ECastARDistortionMeshEyeType.CASTAR_DMESH_LEFT_EYE,
            m_nDistortionNumSubdivisionsHorizontal,
            m_nDistortionNumSubdivisionsVertical,
            m_DistortionMesh[nPlayerIndex].m_LeftMeshVerts,
            m_DistortionMesh[nPlayerIndex].m_LeftMeshIndexes);	

        if (!bResult)
        {
            Debug.LogError ("CastAR: Failed to get the distortion mesh verts (left)");
            return false;
        }

        // actually fill out our new newly sized buffers
        bResult = CastAR.CastARShell.CastAR_Glasses_CreateDistortionMesh(
            m_nTrackingInterface [nPlayerIndex],
            (Int32)CastAR.ECastARDistortionMeshEyeType.CASTAR_DMESH_RIGHT_EYE,
            m_nDistortionNumSubdivisionsHorizontal,
            m_nDistortionNumSubdivisionsVertical,
            m_DistortionMesh[nPlayerIndex].m_RightMeshVerts,
            m_DistortionMesh[nPlayerIndex].m_RightMeshIndexes);	

        if (!bResult)
        {
            Debug.LogError ("CastAR: Failed to get the distortion mesh verts (right)");
            return false;
        }
        
        return true;
    }

    bool InitCastARWandTracking(int nVIBIndex, CastAR.ECastARVIBPeripheralPorts Port)
    {
        // this is done on a parse model to rehydrate it into a live model that is running
        CastAR.ECastARActivateFlags eActivateFlags = (CastAR.ECastARActivateFlags.CASTAR_ACTIVATE_FLAG_NONE);

        // The port enum value is used directly as the second array index, which has room for 3
        // ports per VIB.
        m_nWandInterface[nVIBIndex, (int)Port] = CastAR.CastARShell.CastAR_ActivateVIBPeripheral(nVIBIndex, Port, CastAR.ECastARVIBPeripheralTypes.CASTAR_VIB_PERIPHERAL_TYPE_WAND, eActivateFlags);

        if (m_nWandInterface[nVIBIndex, (int)Port] == -1)
        {
            Debug.LogError("CastAR: could not create tracking interface for wand");
            return false;
        }
        
        // create tracking result objects
        m_WandTrackingResults[nVIBIndex, (int)Port] = new CastAR.TCastARTrackingResults();
        m_WandResults[nVIBIndex, (int)Port] = new CastAR.TCastARWandResults();

        // ok
        return true;
    }
    
    bool DoWindowCalculations()
    {
        // init our calculated display rectangles
        m_MainDisplayRect = new CastAR.Win32.RECT();
        
        // find the display the main game window is on
        if (!CastAR.CastARShell.FindMainDisplayRect(ref m_MainDisplayRect))
            return false;

        // read the display rects into the unity rects
        for (int i = 0; i < m_nNumVIBs; i++)
        {
            // convert the windows display rect for output to a D3D rect
            CastAR.Win32.RECT DesktopRect = CastAR.CastARShell.FromCastAR(m_DisplayInfo[i].m_DesktopRect);
            
            // store it for checking overlaps
            m_GlassesOutputRects[i]  = DesktopRect;
            // The preview rect starts as a copy of the output rect and is replaced once
            // CalculatePreviewWindows runs.
            m_GlassesPreviewRects[i] = DesktopRect;
        }
        
        // calculate a resized but same aspect preview with the same relative locations
        // that fits on the main game window
        // this also calculates m_FullPreviewRect
        CalculatePreviewWindows();
        
        // check the current positions and bounds rects
        // this calculates m_FullGameWindowRect which is the union of the
        CalculateWindowRect();
        
        // done
        return true;
    }

    void CalculatePreviewWindows()
    {
        // reset the maths
        int nSummedHeight = 0;
        // Starting at int.MinValue makes the first output's width the maximum.
        int nMaxWidth     = int.MinValue;
        
        // for each glasses output
        for (int i = 0; i < m_nNumVIBs; i++)
        {
            CastAR.Win32.RECT DesktopRect = m_GlassesOutputRects[i];        
            // reread the window rects
            int nWidth  = DesktopRect.right - DesktopRect.left;
            int nHeight = DesktopRect.bottom - DesktopRect.top;
            
            // for the overall image size
            nMaxWidth = Mathf.Max(nMaxWidth, nWidth);
            nSummedHeight += nHeight;
        }
        
        // determine the overall view, uses index 0
        m_FullPreviewRect.left   = 0;
        // The previews are stacked vertically at the origin, so the full preview is as wide as the
        // widest output and as tall as all heights summed. For example, two 1280x720 outputs give
        // 1280x1440.
        m_FullPreviewRect.right  = nMaxWidth;
        m_FullPreviewRect.top    = 0;
        m_FullPreviewRect.bottom = nSummedHeight;
        
        // shink the full image to fit within the display the editor is in while keeping aspect
        ShrinkWidth(ref m_FullPreviewRect, ref m_MainDisplayRect);
        // Width is fitted first and height second, each only shrinking. For example, 1280x1440 on
        // a 1920x1080 display has no width change, then a height scale of 0.75 gives 960x1080.
        ShrinkHeight(ref m_FullPreviewRect, ref m_MainDisplayRect);
        
        // re-derrive nMaxWidth
        int nFullWidth = m_FullPreviewRect.right - m_FullPreviewRect.left;
        
        // derrive an overall shrinking factor
        float flShrinkFactor        = (float)nFullWidth / (float)nMaxWidth;
        
        // second loop, using the shrink factor, calculate the individual locations
        int nCurrentY               = 0;
        
        // for each glasses output
        for (int i = 0; i < m_nNumVIBs; i++)
        {
            CastAR.Win32.RECT DesktopRect = m_GlassesOutputRects[i];
            
            // reread the window rects
            int nDesktopWidth   = DesktopRect.right - DesktopRect.left;
            int nDesktopHeight  = DesktopRect.bottom - DesktopRect.top;
            
            // apply the shrink factor
            int nPreviewWidth   = Mathf.RoundToInt(nDesktopWidth * flShrinkFactor);
            // Each preview is rounded on its own, so the sum of the preview heights can differ
            // from the full preview height by a pixel per output.
            int nPreviewHeight  = Mathf.RoundToInt(nDesktopHeight * flShrinkFactor);
            
            // derrive the shrunk glasses output
            m_GlassesPreviewRects[i] = new CastAR.Win32.RECT(){ left = 0, top = nCurrentY, right = 0 + nPreviewWidth, bottom = nCurrentY + nPreviewHeight};
            
            // put it lower
            nCurrentY += nPreviewHeight;
        }
    }

    void CalculateWindowRect()
    {
        // init the bounds rect
        CastAR.Win32.RECT FullGameWindowRect = new CastAR.Win32.RECT(){ left = int.MaxValue, right = int.MinValue, top = int.MaxValue, bottom = int.MinValue};
        
        // for all the output glasses rects
        CalculateBoundsRect(ref m_GlassesOutputRects, ref FullGameWindowRect);
        
        // and if showing preview, include the preview
        if (m_bShowPreview)
        {
            // The previews sit at the origin, so including them stretches the window bounds to
            // cover the top-left of the virtual desktop as well as the outputs.
            CalculateBoundsRect(ref m_GlassesPreviewRects, ref FullGameWindowRect);
        }
        
        // done
        m_FullGameWindowRect =  FullGameWindowRect;
    }
    
    void ShrinkWidth(ref CastAR.Win32.RECT src, ref CastAR.Win32.RECT dst)
    {
        int nSrcWidth  = src.right - src.left;
        int nSrcHeight = src.bottom - src.top;
        
        // same for dst
        int nDstWidth  = dst.right - dst.left;
        
        // A zero width would mean dividing by zero, so the rect is left unchanged.
        if (nSrcWidth == 0 || nDstWidth == 0)
            return;
        
        // dont stretch
        if (nSrcWidth <= nDstWidth)
            return;
        
        // Both sides are scaled by the width ratio, so the aspect ratio is kept. For example,
        // 2560x1440 into 1920 wide gives 1920x1080.
        float flScale = (float)nDstWidth / (float)nSrcWidth;
        src.right =     src.left + Mathf.RoundToInt(nSrcWidth * flScale);
        src.bottom =    src.top + Mathf.RoundToInt(nSrcHeight * flScale);
    }
    
    void ShrinkHeight(ref CastAR.Win32.RECT src, ref CastAR.Win32.RECT dst)
    {
        int nSrcHeight = src.bottom - src.top;
        int nSrcWidth  = src.right - src.left;
        
        // same for dst
        int nDstHeight = dst.bottom - dst.top;
        
        // A zero height would mean dividing by zero, so the rect is left unchanged.
        if (nSrcHeight == 0 || nDstHeight == 0)
            return;
        
        // dont stretch
        if (nSrcHeight <= nDstHeight)
            return;
        
        // Both sides are scaled by the height ratio, so a rect already fitted by width stays in
        // proportion.
        float flScale = (float)nDstHeight / (float)nSrcHeight;
        src.right =     src.left + Mathf.RoundToInt(nSrcWidth * flScale);
        src.bottom =    src.top + Mathf.RoundToInt(nSrcHeight * flScale);
    }
    
    void CalculateBoundsRect(ref CastAR.Win32.RECT[] rects, ref CastAR.Win32.RECT bounds)
    {
        // for each glasses output
        for (int i = 0; i < m_nNumVIBs; i++)
        {
            // Only the first m_nNumVIBs entries are read, so unused slots in the two-element
            // arrays do not affect the bounds.
            CalculateBoundsRect(rects[i], ref bounds);
        }
    }
    
    void CalculateBoundsRect(CastAR.Win32.RECT rect, ref CastAR.Win32.RECT bounds)
    {
        // for each glasses output
        bounds.left =   Mathf.Min(bounds.left, rect.left);
        // The rect grows to the union of all inputs. The caller seeds it with inverted extremes so
        // the first rect sets it.
        bounds.right =  Mathf.Max(bounds.right, rect.right);
        
        bounds.top =    Mathf.Min(bounds.top, rect.top);
        bounds.bottom = Mathf.Max(bounds.bottom, rect.bottom);
    }

    void DoWindowPositioning()
    {
        // move the windows
        CastAR.Win32.RECT rect = m_FullGameWindowRect;

        IntPtr DesktopWindow = CastAR.Win32.GetDesktopWindow();

        CastAR.Win32.RECT LastWindowRect = new CastAR.Win32.RECT();
        // The old window rect is captured before the move, so the area it vacated on the desktop
        // can be redrawn afterwards.
        CastAR.Win32.GetWindowRect(m_WindowHandle, out LastWindowRect);

        // GWL_STYLE, WS_POPUP
        CastAR.Win32.SetWindowLongPtr(m_WindowHandle, -16, new IntPtr(0x80000000L));

        // SWP_SHOWWINDOW
        CastAR.Win32.SetWindowPos(
            m_WindowHandle, 
            0, rect.left, 
            rect.top, 
            rect.right - rect.left, 
            rect.bottom - rect.top, 
            0x0040u);

        // RDW_INVALIDATE | RDW_ALLCHILDREN | RDW_UPDATENOW | RDW_FRAME
        CastAR.Win32.RedrawWindow(DesktopWindow, ref LastWindowRect, IntPtr.Zero,
                                  0x0001u | 0x0080u | 0x0100u | 0x0400u );
    }
    
    // -------------------------------
    // main update code
    
    // update the pose data
    void ReadTracker(int nPlayerIndex)
    {
        // get the poses of the camera
        bool bResult = CastAR.CastARShell.CastAR_Glasses_GetTrackingResults(m_nTrackingInterface[nPlayerIndex], ref m_TrackingParms[nPlayerIndex], ref m_TrackingResults[nPlayerIndex], ref m_RenderResults[nPlayerIndex]);
        // A failed read leaves the previous results in place, so callers must check the returned
        // flag and not the structs alone.
        m_bTrackingResultsValid[nPlayerIndex] = bResult;
    }
    
    // update the wand pose data
    void ReadWand(int nVIBIndex, CastAR.ECastARVIBPeripheralPorts Port)
    {
        // get the poses of the camera
        bool bResult = CastAR.CastARShell.CastAR_Wand_GetTrackingResults(m_nWandInterface[nVIBIndex, (int)Port], ref m_TrackingParms[nVIBIndex], ref m_WandTrackingResults[nVIBIndex, (int)Port], ref m_WandResults[nVIBIndex, (int)Port]);
        // The wand read uses the glasses tracking parameters of the same VIB.
        m_bWandResultsValid[nVIBIndex, (int)Port] = bResult;
    }

    // update the tracking params
    public void SetTrackingParms(int nPlayerIndex)
    {
        // take our near and far from the app and updated the camera
        m_TrackingParms[nPlayerIndex].m_flZNear                 = m_Config.m_flZNear; 
        m_TrackingParms[nPlayerIndex].m_flZFar                  = m_Config.m_flZFar;
        
        // we would like unity's projection
        m_TrackingParms[nPlayerIndex].m_eProjectionType         = CastAR.EProjectionType.GL;

        // flip z to go from tracking space to unity's world space
        Matrix4x4 TrackingFromWorld = Matrix4x4.identity;
        // Negating the Z scale converts between the tracking space handedness and Unity's.
        TrackingFromWorld[2, 2] = -1.0f;
        m_TrackingParms[nPlayerIndex].m_mTrackingFromWorld.Init(TrackingFromWorld);
	}
    
    // accessors to get calcualted display info
    public CastAR.TCastARDisplayInfo GetDisplayInfo(int nPlayerIndex)
    {
        return m_DisplayInfo[nPlayerIndex];
    }
    
    public CastAR.Win32.RECT GetGlassesWindowRect(int nPlayerIndex)
    {
        return m_GlassesOutputRects[nPlayerIndex];
    }
    
    public CastAR.Win32.RECT GetPreviewWindowRect(int nPlayerIndex)
    {
        return m_GlassesPreviewRects[nPlayerIndex];
    }
    
    // return if we have moved forward a frame or not
    public bool GetGlassesResults(int nPlayerIndex, ref CastAR.TCastARTrackingParms TrackingParms, ref CastAR.TCastARTrackingResults TrackingResults, ref CastAR.TCastARRenderResults RenderResults)
    {
        // Before startup completes the out parameters are left untouched and false is returned.
        if (!m_bInit)
        {
            return false;
        }
        
        // update the tracking parms (even though were not currently using these)
        ReadTracker(nPlayerIndex);
        
        // copy off the values
        TrackingParms   = m_TrackingParms[nPlayerIndex];
        TrackingResults = m_TrackingResults[nPlayerIndex];
        RenderResults	= m_RenderResults[nPlayerIndex];
        return m_bTrackingResultsValid[nPlayerIndex];
    }
    
    // return if we have moved forward a frame or not
    public bool GetWandResults(int nVIBIndex, CastAR.ECastARVIBPeripheralPorts Port, ref CastAR.TCastARTrackingParms TrackingParms, ref CastAR.TCastARTrackingResults TrackingResults, ref CastAR.TCastARWandResults WandResults)
    {
        if (!m_bInit)
        {
            return false;
        }
        
        // update the tracking parms (even though were not currently using these)
        ReadWand(nVIBIndex, Port);
        
        // copy off the values
        TrackingParms   = m_TrackingParms[nVIBIndex];
        WandResults     = m_WandResults[nVIBIndex, (int)Port];
        TrackingResults = m_WandTrackingResults[nVIBIndex, (int)Port];
        return m_bWandResultsValid[nVIBIndex, (int)Port];
    }
    
    public byte GetFrameSync(int nVIBIndex)
    {
        return CastAR.CastARShell.CastAR_GetFrameSync(nVIBIndex);
    }
    
    public CastAR.TCastARDistortionMeshInfo GetDistortionMesh(int nVIBIndex)
    {
        return m_DistortionMesh[nVIBIndex];
    }

    public bool IsPeripheralValid(int player, CastAR.ECastARVIBPeripheralPorts port) {
        // -1 is the sentinel set in Awake and returned by a failed activation, so only
        // successfully activated ports report true.
        return m_nWandInterface[player, (int)port] != -1;
    }
}
