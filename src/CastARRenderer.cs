/*
 * Renders one stereo pair per player for CastAR glasses. Awake calls Init, which turns the camera
 * on this GameObject into a final pass that draws no scene objects and clears to black. Init then
 * loads the shaders from Resources and, through CastARInterface, builds one CastARCompositeInfo
 * per player: two eye render targets, distortion materials, distortion meshes and window rects. A
 * coroutine then runs at the end of every frame. For each player it sets tracking parameters, and
 * the CastARCamera registered in m_CastARCameras updates and captures into that player's eye
 * targets. FinalDraw then draws both targets into the player's glasses window. OnGUI separately
 * shows the undistorted eye targets in preview rects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using CastAR;
using static CastAR.Win32;



public class CastARRenderer : MonoBehaviour
{

	public Camera				m_MainCamera;
	private Camera				m_FinalCamera;

	//cached shaders
	public Shader				m_CachedEyeDistortionShader;
	public Shader				m_CachedEyeDistortionMeshShader;
	public Shader				m_CachedBlitShader;
	public Shader				m_CachedLatencyShader;

	public CastARCamera[]		m_CastARCameras = new CastARCamera[2];

	public CastARCompositeInfo[]m_CompositeInfo = new CastARCompositeInfo[2];

	private Material			m_PreviewBlitMaterial;
	private Material			m_LatencyMaterial;

	private int					m_nNumPlayers;

	public bool m_bInit;

	private Coroutine			m_coRenderer;

	// Singleton -- STOP CONFUSING UNITY
	private static CastARRenderer		s_Instance				= null;
	/// <summary>
	/// Lazily finds the renderer on first access and caches the first one found; while none exists
	/// in the scene it returns null and searches again on the next access.
	/// </summary>
	public	static CastARRenderer		Instance
	{
		get
		{
			if ( s_Instance == null )
			{	
				CastARRenderer[] agents = FindObjectsOfType<CastARRenderer>();

				if ( agents.Length > 0 )
				{
					s_Instance	= agents[0];
				}

				if ( agents.Length > 1 )
				{
					Debug.LogWarning( "Multiple CastARRenderers Found. Using the first!" );
				}
			}

			return s_Instance;
		}
	}

	/// <summary>
	/// Called by the editor when the component is reset; it clears every cached reference and the
	/// player count so the next Init starts from nothing.
	/// </summary>
	void Reset()
	{
		s_Instance = null;

		m_MainCamera			= null;
		m_FinalCamera			= null;
		// The camera and composite arrays are recreated empty, sized for two players as declared,
		// since Init does not recreate them.
		m_CastARCameras			= new CastARCamera[2];

		m_CachedEyeDistortionShader = null;
		m_CompositeInfo			= new CastARCompositeInfo[2];
		m_CachedBlitShader = null;
		m_CachedLatencyShader = null;
		m_PreviewBlitMaterial = null;
		m_LatencyMaterial = null;

		m_nNumPlayers = 0;

		m_bInit = false;
	}

	// Use this for initialization
	void Awake()
    {
		// Init must run before the coroutine starts, because the render loop reads m_nNumPlayers
		// and m_CompositeInfo, which Init fills.
		Init();

		// The handle is kept so OnDestroy can stop this exact coroutine.
		m_coRenderer = StartCoroutine( CO_DoRender() );
    }

	// Update is called once per frame
	void Update()
	{
    }

	void LateUpdate()
	{
	}

	/// <summary>
	/// Draws the preview when CastARInterface exists and m_bShowPreview is set.
	/// </summary>
	void OnGUI()
	{
		CastARInterface castar = CastARInterface.Instance;
		if ( castar == null )
		    return;
		
		if ( !castar.m_bShowPreview )
			return;
		
		// GUI.matrix is saved here and restored at the end, so the offset set below affects only
		// this preview.
		Matrix4x4	save_mat = GUI.matrix;
		RECT		full_gamewindow_rect	= castar.m_FullGameWindowRect;
        // Rects from CastARInterface are in whole-display coordinates; translating by the negative
        // game-window corner makes them window-relative. For example, a window at left 1920 and a
        // preview at left 2000 draws at x 80.
        GUI.matrix = Matrix4x4.TRS( new Vector3( -full_gamewindow_rect.left, -full_gamewindow_rect.top, 0 ), Quaternion.identity, Vector3.one );
		// Loops over m_nNumPlayers, the players Init built a composite entry for (none if it
		// stopped early), rather than over the players reported now.
		for ( int nPlayer = 0; nPlayer < m_nNumPlayers; nPlayer++ )
		{
			// Each preview rect is split into halves, with the left eye target on the left half
			// and the right eye target on the right half.
			RECT	game_window_rect		= castar.m_GlassesPreviewRects[nPlayer];

			float	width		= (game_window_rect.right - game_window_rect.left) * 0.5f;
			float	height		= (game_window_rect.bottom - game_window_rect.top);

			float   x			= game_window_rect.left;
            float   y           = game_window_rect.top;
			Rect	left_rect	= new Rect( x,       y, width, height	);
			GUI.DrawTexture(left_rect, m_CompositeInfo[nPlayer].m_EyeTargets[0], ScaleMode.StretchToFill, false);

			Rect	right_rect	= new Rect( x + width, y, width, height	);
			GUI.DrawTexture (right_rect, m_CompositeInfo[nPlayer].m_EyeTargets[1], ScaleMode.StretchToFill, false);
		}
		
		RECT	full_preview_rect	= castar.m_FullPreviewRect;
		// The Exit button is 150 by 50 pixels, placed 175 pixels in from the right edge of the
		// full preview rect and 75 pixels up from its bottom.
		if ( GUI.Button( new Rect( full_preview_rect.right  - 175, full_preview_rect.bottom - 75, 150, 50 ), "Exit" ) )
		{
			Application.Quit();
		}

		GUI.matrix = save_mat;
	}

	void OnPostRender()
	{
	}

	/// <summary>
	/// Stops the render coroutine so it does not run after the component is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if ( null != m_coRenderer )
		{
			StopCoroutine( m_coRenderer );
			m_coRenderer = null;
		}
	}
	
	IEnumerator CO_DoRender()
	{
		// The interface is fetched once when the coroutine starts and is reused on every later
		// frame.
		CastARInterface castar = CastARInterface.Instance;

		while( true )
		{
			// WaitForEndOfFrame resumes after the frame's cameras and GUI have rendered, so the
			// final draw lands on top of the finished frame.
			yield return new WaitForEndOfFrame();

			for ( int nPlayer = 0; nPlayer < m_nNumPlayers; nPlayer++ )
			{
				// Tracking parameters are set for this player before its camera renders, so the
				// capture uses that player's setup.
				castar.SetTrackingParms( nPlayer );

				RenderPlayer( nPlayer );
			}

			FinalDraw();
		}
	}

	/// <summary>
	/// When the blit shader fails to load, Init returns before any player resources exist, leaving
	/// m_nNumPlayers at zero and m_bInit false. The render loop and preview then do nothing. A
	/// failure of any other shader is only logged.
	/// </summary>
	void Init()
    {
        if ( null == m_FinalCamera )
		{
			m_FinalCamera = GetComponent<Camera>();
		}

        if ( null == m_FinalCamera )
		{
			m_FinalCamera = gameObject.AddComponent<Camera>();
		}

		//make sure we have the final pass artifacts
        m_FinalCamera.enabled		= true;
		m_FinalCamera.clearFlags	= CameraClearFlags.SolidColor;
		// A culling mask of zero means this camera renders no scene objects; it only clears to
		// black, and FinalDraw paints the eye images over that.
		m_FinalCamera.cullingMask	= 0;
		m_FinalCamera.backgroundColor = Color.black;

		m_CachedBlitShader			= Resources.Load( "Shaders/CastARBlit" ) as Shader;
		if ( null == m_CachedBlitShader )
		{
			Debug.LogError( "Unable to load [CastARBlit.shader]. Is it in a Resource folder?" );
			return;
		}

		m_CachedEyeDistortionShader	= Resources.Load( "Shaders/CastAR" ) as Shader;
		if ( null == m_CachedEyeDistortionShader )
		{
			Debug.LogError( "Unable to load [CastAR.shader]. Is it in a Resource folder?" );
		}
        m_CachedEyeDistortionMeshShader = Resources.Load( "Shaders/CastARDistortionMesh" ) as Shader;
        if ( null == m_CachedEyeDistortionMeshShader )
        {
            Debug.LogError( "Unable to load [CastARDistortionMesh.shader]. Is it in a Resource folder?" );
        }
        m_CachedLatencyShader = Resources.Load( "Shaders/CastARLatency" ) as Shader;
        if ( null == m_CachedLatencyShader )
        {
            Debug.LogError( "Unable to load [CastARLatency.shader]. Is it in a Resource folder?" );
        }

		m_PreviewBlitMaterial = new Material( m_CachedBlitShader );
		m_LatencyMaterial = new Material( m_CachedLatencyShader );

		CastARInterface castar		= CastARInterface.Instance;
		if ( castar == null )
			return;

		// m_CompositeInfo holds two entries, so this loop expects at most two players.
		m_nNumPlayers				= castar.m_nNumVIBs;
		for ( int nPlayer = 0; nPlayer < m_nNumPlayers; nPlayer++ )
		{
			// m_bInit becomes true only when every player's resources were built.
			if ( !CreateRenderResources( nPlayer ) )
			{
				return;
			}
		}

		m_bInit = true;
	}

	/// <summary>
	/// Builds the per-player bundle for both eyes. Each eye's enum value, cast to int, is the slot
	/// it fills in every array. The bundle is stored into m_CompositeInfo only after both eyes and
	/// both rects are set.
	/// </summary>
	bool CreateRenderResources( int nPlayerIndex )
	{
		CastARInterface castar	= CastARInterface.Instance;
		if ( castar == null )
			return false;
		
		TCastARDisplayInfo display_info = castar.GetDisplayInfo(nPlayerIndex);

		CastARCompositeInfo info = new CastARCompositeInfo();
		// The mesh array has a fixed length of two, one per eye, unlike the other arrays, which
		// take their size from CASTAR_EYE_BOTH.
		info.m_DistortionMesh	= new Mesh[2];
		//left
		CastAR.ECastAREyes	eye	= CastAR.ECastAREyes.CASTAR_EYE_LEFT;
		int eye_index			= (int)eye;
		info.m_EyeMats[eye_index]	= CreateEyeDisortionMaterial( nPlayerIndex, eye, display_info );
        info.m_EyeMeshMats[eye_index] = CreateEyeDisortionMeshMaterial( nPlayerIndex, eye, display_info );
		info.m_EyeTargets[eye_index]= CreateEyeRenderTarget( nPlayerIndex, eye, display_info );
        info.m_DistortionMesh[eye_index]    = CreateDistortionMesh( nPlayerIndex, eye );
		//right
		eye						= CastAR.ECastAREyes.CASTAR_EYE_RIGHT;
		eye_index				= (int)eye;
		info.m_EyeMats[eye_index]	= CreateEyeDisortionMaterial( nPlayerIndex, eye, display_info );
        info.m_EyeMeshMats[eye_index] = CreateEyeDisortionMeshMaterial( nPlayerIndex, eye, display_info );
		info.m_EyeTargets[eye_index]= CreateEyeRenderTarget( nPlayerIndex, eye, display_info );
        info.m_DistortionMesh[eye_index]    = CreateDistortionMesh( nPlayerIndex, eye );

		// The glasses and preview rects are read once here, so later changes in CastARInterface
		// are not picked up.
		info.m_GlassesWindowRect= castar.GetGlassesWindowRect( nPlayerIndex );
		info.m_PreviewWindowRect= castar.GetPreviewWindowRect( nPlayerIndex );

		m_CompositeInfo[nPlayerIndex]	= info;

		return true;
	}

	/// <summary>
	/// Converts the interface's per-eye distortion mesh into a Unity Mesh. Both eyes share the
	/// vertex and index counts but use their own vertex and index arrays. Returns null when there
	/// is no interface.
	/// </summary>
	Mesh CreateDistortionMesh( int nPlayerIndex, CastAR.ECastAREyes eye )
	{
		CastARInterface castar	= CastARInterface.Instance;
		if ( castar == null )
			return null;
		
		CastAR.TCastARDistortionMeshInfo    distortion_mesh = castar.GetDistortionMesh( nPlayerIndex );
        CastAR.TCastARDistortionMeshVert[]  mesh_verts      = eye == CastAR.ECastAREyes.CASTAR_EYE_LEFT ? distortion_mesh.m_LeftMeshVerts : distortion_mesh.m_RightMeshVerts;
		CastAR.TCastARDistortionMeshIndex[] mesh_indexes    = eye == CastAR.ECastAREyes.CASTAR_EYE_LEFT ? distortion_mesh.m_LeftMeshIndexes : distortion_mesh.m_RightMeshIndexes;

		Vector3[] vertices		= new Vector3[distortion_mesh.m_nNumVerts];
		Vector2[] uv			= new Vector2[distortion_mesh.m_nNumVerts];
		int[] indexes			= new int[distortion_mesh.m_nNumIndexes];
		
		for ( int i = 0; i < distortion_mesh.m_nNumVerts; i++ )
		{
			// Screen vertices are remapped from 0..1 to -1..1. For example, x 0.25 becomes -0.5
			// and 1 stays 1. Texture coordinates are copied unchanged.
			float x				= Mathf.Lerp( -1, 1,mesh_verts[i].m_vScreenVert.x );
			float y				= Mathf.Lerp( -1, 1,mesh_verts[i].m_vScreenVert.y );
			vertices[i]			= new Vector3( x, y, 0 );
			uv[i]				= new Vector2( mesh_verts[i].m_vTextureCoord.x, mesh_verts[i].m_vTextureCoord.y );
		}

		for ( int i = 0; i < distortion_mesh.m_nNumIndexes; i++ )
		{
			indexes[i] = mesh_indexes[i].m_nIndex;
		}

		Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        // Unity requires the triangle list to hold a multiple of three indexes, each below the
        // vertex count, so the mesh data must satisfy that.
        mesh.triangles = indexes;
        return mesh;
	}

	// undistorts the eye image and performs pre and post transform such that the disort doesnt push beyond the edges of the render target
	Material CreateEyeDisortionMaterial( int nPlayerIndex, CastAR.ECastAREyes eye, TCastARDisplayInfo displayInfo )
	{
		// The distortion centre and three coefficients come from the matching eye's distortion
		// info. The alpha mask is off (0) in stencil render mode and on (1) otherwise.
		Material mat		= new Material( m_CachedEyeDistortionShader );
		mat.name			= string.Format( "MAT:{0}:{1}", eye.ToString(), nPlayerIndex );

		TCastARDistortionInfo	distortion = eye == CastAR.ECastAREyes.CASTAR_EYE_LEFT ? displayInfo.m_LeftDistortion : displayInfo.m_RightDistortion;

		mat.SetInt(	"g_nFlipVertical", 0 );
		mat.SetVector(	"distortion_center", new Vector4( (float)distortion.m_flCenterX, (float)distortion.m_flCenterY, 0, 0) );
		mat.SetInt(		"g_nUseAlphaMask", displayInfo.m_nRenderMode == CastAR.ECastARRenderMode.CASTAR_RENDER_MODE_STENCIL ? 0 : 1 );
		mat.SetFloat(	"distortion_coeff0", (float)distortion.m_flDistortionCoeff0 );
		mat.SetFloat(	"distortion_coeff1", (float)distortion.m_flDistortionCoeff1 );
		mat.SetFloat(	"distortion_coeff2", (float)distortion.m_flDistortionCoeff2 );

		float	scale_x				= displayInfo.m_nEyeDisplayWidth / 2f;
		float	bias_x				= displayInfo.m_nEyeDisplayWidth / 2f;
		float	scale_y				= displayInfo.m_nEyeDisplayWidth / 2f;
		float	bias_y				= displayInfo.m_nEyeDisplayHeight / 2f;

		// pre_xform and post_xform are packed as scale then offset. Tracing x for a 1280-wide eye:
		// scale_x and bias_x are 640, so pre_xform gives 2 and -1, which maps 0..1 to -1..1.
		// post_xform gives 0.5 and 640.5/1280, which maps back with a half-texel shift.
		mat.SetVector(	"pre_xform", new Vector4( displayInfo.m_nEyeDisplayWidth / scale_x, displayInfo.m_nEyeDisplayHeight / scale_y, -bias_x / scale_x, -bias_y / scale_y ) );

		mat.SetVector(	"post_xform", new Vector4( scale_x / displayInfo.m_nEyeDisplayWidth, scale_y / displayInfo.m_nEyeDisplayHeight, (bias_x + 0.5f) / displayInfo.m_nEyeDisplayWidth, (bias_y + 0.5f) / displayInfo.m_nEyeDisplayHeight ) );

		return mat;
	}

    /// <summary>
    /// The mesh material takes no parameters here; DrawDistortedMeshEye sets its texture before
    /// each draw.
    /// </summary>
    Material CreateEyeDisortionMeshMaterial( int nPlayerIndex, CastAR.ECastAREyes eye, TCastARDisplayInfo displayInfo )
    {
        Material mat        = new Material( m_CachedEyeDistortionMeshShader );
		mat.name			= string.Format( "MAT:DistortionMesh{0}:{1}", eye.ToString(), nPlayerIndex );

        return mat;
    }

	RenderTexture CreateEyeRenderTarget( int nPlayerIndex, CastAR.ECastAREyes eye, TCastARDisplayInfo displayInfo )
	{
		// Each eye target is the size of one eye's display, with a 24-bit depth buffer.
		RenderTexture rt	= new RenderTexture( displayInfo.m_nEyeDisplayWidth, displayInfo.m_nEyeDisplayHeight, 24 );
		rt.name			= string.Format( "RT:{0}:{1}", eye.ToString(), nPlayerIndex );
		// Clamp mode makes samples past the edge repeat the border texels instead of wrapping to
		// the opposite side. Mips are not generated.
		rt.wrapMode = TextureWrapMode.Clamp;
		rt.autoGenerateMips = false;
		return rt;
	}

	/// <summary>
	/// A player with no registered camera is skipped. Tracking is updated before capture, so each
	/// capture uses that frame's pose.
	/// </summary>
	void RenderPlayer( int nPlayerIndex )
	{
		if ( m_CastARCameras[nPlayerIndex] != null )
		{
			m_CastARCameras[nPlayerIndex].CastARTrackingUpdate();
			m_CastARCameras[nPlayerIndex].CastARCapture();
		}
	}

	public void FinalDraw()
	{
		CastARInterface castar	= CastARInterface.Instance;
		if ( castar == null )
			return;

		// bNewWay picks the path that draws each eye: DrawDistortedEye (target through the
		// distortion material) or DrawDistortedMeshEye (target on the distortion mesh). Left is
		// drawn before right for each player.
		bool bNewWay = false;		

		// PushMatrix and PopMatrix bracket all the eye draws, so any GL matrix changes made during
		// them are undone afterwards.
		GL.PushMatrix();
		for ( int nPlayer = 0; nPlayer < m_nNumPlayers; nPlayer++ )
		{
			if (bNewWay)
            {
				DrawDistortedEye( nPlayer, CastAR.ECastAREyes.CASTAR_EYE_LEFT );
            	DrawDistortedEye( nPlayer, CastAR.ECastAREyes.CASTAR_EYE_RIGHT );
            }
            else
            {
                DrawDistortedMeshEye( nPlayer, CastAR.ECastAREyes.CASTAR_EYE_LEFT );
                DrawDistortedMeshEye( nPlayer, CastAR.ECastAREyes.CASTAR_EYE_RIGHT );                
            }
		}
		GL.PopMatrix();
	}

	void DrawDistortedEye( int nPlayerIndex, CastAR.ECastAREyes eye )
	{
		// The glasses rect is split into halves: eye 0 takes the left half, the right eye the
		// right half, and any other eye value draws nothing.
		RECT	final_window_rect		= m_CompositeInfo[nPlayerIndex].m_GlassesWindowRect;
		
		Rect	final_window_rect_draw	= new Rect();
		final_window_rect_draw.x		= final_window_rect.left;
		final_window_rect_draw.y		= final_window_rect.top;
		final_window_rect_draw.width	= final_window_rect.right - final_window_rect.left;
		final_window_rect_draw.height	= final_window_rect.bottom - final_window_rect.top;

		Rect eye_rect;
		RenderTexture eye_target	= null;
		Material eye_material		= null;

		if ( (int)eye == 0 )
		{
			eye_target	= m_CompositeInfo[nPlayerIndex].m_EyeTargets[(int)eye];
			eye_material = m_CompositeInfo[nPlayerIndex].m_EyeMats[(int)eye];
			eye_rect = new Rect(final_window_rect_draw.x, final_window_rect_draw.y, final_window_rect_draw.width * 0.5f, final_window_rect_draw.height);
		}
		else if ( eye == CastAR.ECastAREyes.CASTAR_EYE_RIGHT )
		{
			eye_target = m_CompositeInfo[nPlayerIndex].m_EyeTargets[(int)eye];
			eye_material = m_CompositeInfo[nPlayerIndex].m_EyeMats[(int)eye];
			eye_rect = new Rect(final_window_rect_draw.x + final_window_rect_draw.width * 0.5f, final_window_rect_draw.y, final_window_rect_draw.width * 0.5f, final_window_rect_draw.height);
		}
		else
		{
			return;
		}

		// The eye rectangle is shifted one pixel right before the eye texture is drawn with its
		// distortion material.
		eye_rect.x += 1;

		Graphics.DrawTexture( eye_rect, eye_target, eye_material );	
	}

    /// <summary>
    /// Draws one eye by setting a viewport over its half of the glasses window and drawing the
    /// distortion mesh textured with the eye target.
    /// </summary>
    void DrawDistortedMeshEye( int nPlayerIndex, CastAR.ECastAREyes eye )
	{
        CastARInterface castar	= CastARInterface.Instance;
		if ( castar == null )
			return;
		
        RECT	full_gamewindow_rect		= castar.m_FullGameWindowRect;
		RECT	final_window_rect		= m_CompositeInfo[nPlayerIndex].m_GlassesWindowRect;
        float eye_width = (final_window_rect.right - final_window_rect.left) * 0.5f;
        float eye_height = final_window_rect.bottom - final_window_rect.top;

        // x comes from the glasses rect's left edge against the game window's horizontal span. y
        // comes from its bottom edge against the bottom-to-top span, because GL viewports count y
        // upward from the bottom.
        float x = CastAR.CastARShell.MapRange( final_window_rect.left, full_gamewindow_rect.left, full_gamewindow_rect.right, 0, full_gamewindow_rect.right - full_gamewindow_rect.left );
        // The right eye sits half the glasses width further right than the left.
        x += (int)eye == 0 ? 0 : eye_width;
        float y = CastAR.CastARShell.MapRange( final_window_rect.bottom, full_gamewindow_rect.bottom, full_gamewindow_rect.top, 0, full_gamewindow_rect.bottom - full_gamewindow_rect.top );

        Rect	final_window_rect_draw	= new Rect(x, y, eye_width, eye_height);

        RenderTexture   render_target	= m_CompositeInfo[nPlayerIndex].m_EyeTargets[(int)eye];
        Material        eye_material    = m_CompositeInfo[nPlayerIndex].m_EyeMeshMats[(int)eye];

        // The eye target is bound as _MainTex at unit scale on every draw, so the material always
        // samples the current target.
        eye_material.SetTexture( "_MainTex", render_target );
        eye_material.SetTextureScale( "_MainTex", new Vector2( 1, 1 ) );
        // SetPass activates the material for DrawMeshNow, so it must come after the texture is set
        // and before the draw.
        eye_material.SetPass( 0 );

        // The viewport confines the mesh draw to this eye's rect within the game window.
        GL.Viewport( final_window_rect_draw );
        
        Graphics.DrawMeshNow( m_CompositeInfo[nPlayerIndex].m_DistortionMesh[(int)eye], Matrix4x4.identity );
    }

	/// <summary>
	/// Draws a strip 8 pixels wide and 128 tall, 3 pixels in from the left edge of the left-eye
	/// half. The strip uses the latency material with the given sync value and the strip's x
	/// position as the frame offset.
	/// </summary>
	void DrawFrameSync( int nPlayerIndex )
	{
		CastARInterface castar	= CastARInterface.Instance;
		if ( castar != null )
		{
			RECT	final_window_rect		= m_CompositeInfo[nPlayerIndex].m_GlassesWindowRect;
			Rect	final_window_rect_draw	= new Rect(final_window_rect.left, final_window_rect.top, final_window_rect.right - final_window_rect.left, final_window_rect.bottom - final_window_rect.top);
			
			RenderTexture	left_target		= m_CompositeInfo[nPlayerIndex].m_EyeTargets[0];
			Rect			left_rect		= new Rect(final_window_rect_draw.x, final_window_rect_draw.y, final_window_rect_draw.width * 0.5f, final_window_rect_draw.height);

			left_rect.x += 3;
			left_rect.width = 8.0f;
			left_rect.height = 128.0f;

			m_LatencyMaterial.SetInt("FrameSyncByte", 64);
			m_LatencyMaterial.SetInt("nFrameOffset", (int)left_rect.x);

			Graphics.DrawTexture( left_rect, left_target, m_LatencyMaterial );	
		}
	}

	/// <summary>
	/// Draws one eye target, through the preview blit material, into its half of the player's
	/// preview rect: left half for the left eye, right half otherwise.
	/// </summary>
	void DrawEyePreview( int nPlayerIndex, CastAR.ECastAREyes eye )
	{
		RECT	preview_rect			= m_CompositeInfo[nPlayerIndex].m_PreviewWindowRect;
		float	client_width			= (preview_rect.right - preview_rect.left)*0.5f;
		float	client_height			= (preview_rect.bottom - preview_rect.top);
		float	client_x				= eye == CastAR.ECastAREyes.CASTAR_EYE_LEFT ? preview_rect.left : preview_rect.left + client_width;
		float	client_y				= preview_rect.top;
		Rect	client_rect				= new Rect(client_x, client_y, client_width, client_height);

		RenderTexture	render_target	= m_CompositeInfo[nPlayerIndex].m_EyeTargets[(int)eye];
		Material		material		= m_PreviewBlitMaterial;

		Graphics.DrawTexture( client_rect, render_target, material );	
	}

	/// <summary>
	/// Keeps the first camera registered for a player index; a later one for the same index is
	/// refused with a warning and false. An index outside the array's bounds throws
	/// IndexOutOfRangeException.
	/// </summary>
	public bool RegisterCamera( CastARCamera cam )
	{
		if ( m_CastARCameras[cam.m_nPlayerIndex] != null )
		{
			Debug.LogWarning( "Duplicate CastARCameras being registered to the same ID: " + cam.m_nPlayerIndex );
			return false;
		}

		m_CastARCameras[cam.m_nPlayerIndex] = cam;
		return true;
	}

	/// <summary>
	/// Holds one player's render resources, indexed by eye enum value. It is serializable, so the
	/// inspector shows its fields.
	/// </summary>
	[Serializable]
	public class CastARCompositeInfo
	{
		public RECT		m_GlassesWindowRect;
		public RECT		m_PreviewWindowRect;
		public Mesh[]	m_DistortionMesh;

		public Material[]			m_EyeMats		= new Material[(int)CastAR.ECastAREyes.CASTAR_EYE_BOTH];
        public Material[]			m_EyeMeshMats	= new Material[(int)CastAR.ECastAREyes.CASTAR_EYE_BOTH];
		public RenderTexture[]		m_EyeTargets	= new RenderTexture[(int)CastAR.ECastAREyes.CASTAR_EYE_BOTH];
	}
}
