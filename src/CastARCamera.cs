/*
 * Drives one player's stereo camera from the glasses' tracking data. Each Update asks
 * CastARInterface for that player's results and, only when they are valid, replaces the cached
 * per-eye projection and view matrices and the head pose. Awake seeds those caches from the
 * camera's own matrices, so rendering still works before any tracking arrives. The cached matrices
 * are then combined with the configured world scale, rotation and translation and with an optional
 * origin transform to give per-eye view matrices, eye poses and a head pose. CastARCapture renders
 * both eyes from these values, so it reads whatever the latest tracking update produced.
 */
using UnityEngine;

public class CastARCamera : MonoBehaviour
{
    //Camera used to render each eye
    public Camera m_Camera;

    /// <summary>
    /// Selects this player's entry in the renderer's composite info and in every tracking call to
    /// CastARInterface.
    /// </summary>
    public int m_nPlayerIndex;

    /// <summary>
    /// When set, parts of this transform, chosen by the flags below, are folded into every view and
    /// head matrix each tracking update; its scale is never used.
    /// </summary>
    public Transform m_OriginTransform;
    public bool m_bUseOriginTranslation;
    public bool m_bUseOriginRotationX;
    public bool m_bUseOriginRotationY;
    public bool m_bUseOriginRotationZ;

    /// <summary>
    /// Index 0 is the left eye and 1 the right, matching how the tracking update fills the caches;
    /// replaced every update from the renderer.
    /// </summary>
    public RenderTexture[] m_EyeRenderTargets = new RenderTexture[2];

    //Camera projection matrices
    Matrix4x4[] m_CachedEyeProjectionMatrix = null;
    public Matrix4x4[] m_ProjectionMatrix = new Matrix4x4[2];

    //Camera view matrices
    //From world space to camera space
    Matrix4x4[] m_CachedEyeViewMatrix = null;
    public Matrix4x4[] m_ViewMatrix = new Matrix4x4[2];
    //From camera space to world space
    public Matrix4x4[] m_ViewMatrixInv = new Matrix4x4[2];

    /// <summary>
    /// Holds WFV applied on top of the view matrix; its inverse gives the eye positions and
    /// orientations.
    /// </summary>
    public Matrix4x4[] m_EyeMatrix = new Matrix4x4[2];
    public Matrix4x4[] m_EyeMatrixInv = new Matrix4x4[2];

    /// <summary>
    /// Starts as the camera's initial world-to-local matrix and is replaced only by a valid
    /// tracking pose.
    /// </summary>
    Matrix4x4 m_CachedHeadMatrix = Matrix4x4.identity;
    public Matrix4x4 m_HeadMatrix = Matrix4x4.identity;
    public Matrix4x4 m_HeadMatrixInv = Matrix4x4.identity;

    /// <summary>
    /// Rebuilt from identity on every tracking update, so clearing m_OriginTransform removes its
    /// effect on the next update.
    /// </summary>
    public Matrix4x4 m_OriginInheritanceTransform = Matrix4x4.identity;
    public Matrix4x4 m_OriginInheritanceTransformInv = Matrix4x4.identity;

    //Eye position and orientation in unity space
    public Vector3[] m_EyePosition = new Vector3[2];
    public Quaternion[] m_EyeOrientation = new Quaternion[2];

    //Head position and orientation in unity space
    public Vector3 m_HeadPosition = Vector3.zero;
    public Quaternion m_HeadOrientation = Quaternion.identity;

    //Tracking Result info
    public bool m_bTrackingValid;

    /// <summary>
    /// Divides the translation part of the tracked matrices, so a value of 2 halves the tracked
    /// motion in scene units; gizmo sizes scale by its inverse.
    /// </summary>
    public float m_flWorldScale = 1.0f;

    public Vector3 m_vWorldTranslation = Vector3.zero;
    public Vector3 m_vWorldRotation = Vector3.zero; //Degrees

    public Matrix4x4 m_WorldMatrix = Matrix4x4.identity;

    /// <summary>
    /// Overwritten with 35 at the end of every tracking update, so values set elsewhere do not
    /// persist.
    /// </summary>
    public float m_flFov = 35.0f;
    public float m_flNear = 0.1f;
    public float m_flFar = 10.0f;

    /// <summary>
    /// Set only once registration with the renderer succeeds; gizmos are skipped until then.
    /// </summary>
    public bool m_bInit;

    /// <summary>
    /// Inverse of the SDK's tracking-from-world matrix, so it maps tracking space to world; stays
    /// identity until the first valid result.
    /// </summary>
    Matrix4x4 WFV = Matrix4x4.identity;

    // Use this for initialization
    public virtual void Awake()
    {
        // Falls back to a Camera on this object, then adds one, so m_Camera is set before the
        // matrices are cached.
        if(m_Camera == null)
            m_Camera = GetComponent<Camera>();

        if (m_Camera == null) {
            m_Camera = gameObject.AddComponent<Camera>();
        }

        //Cache the initial matrices of the camera so that if we don't have tracking, we can render without
        m_CachedEyeProjectionMatrix = new Matrix4x4[] {m_Camera.projectionMatrix, m_Camera.projectionMatrix};
        m_CachedEyeViewMatrix = new Matrix4x4[] {m_Camera.worldToCameraMatrix, m_Camera.worldToCameraMatrix};
        m_CachedHeadMatrix = m_Camera.transform.worldToLocalMatrix;

        // With no renderer the camera is never registered and m_bInit stays false.
        CastARRenderer renderer = CastARRenderer.Instance;
        if (renderer == null)
            return;

        renderer.RegisterCamera(this);

        m_bInit = true;
    }

    public void Start()
    {
        //Just because tracking may be off doesn't mean we should stop pushing out new tracking parms
        CastARInterface.Instance.SetTrackingParms(m_nPlayerIndex);
    }

    public virtual void Update()
    {
        CastARTrackingUpdate();
    }
    
    public virtual void OnDrawGizmos()
    {
        if (!m_bInit)
            return;
        Color c = Gizmos.color;

        // With a world scale of 2, g is 0.5, so the head axes are drawn 0.125 units long.
        float g = 1.0f / m_flWorldScale;

        // The inverse head matrix carries the head's local origin into world space, giving the
        // head position.
        Vector3 v = m_HeadMatrixInv.MultiplyPoint(Vector3.zero);


        Vector3 v0 = m_ViewMatrixInv[0].MultiplyPoint(Vector3.zero);
        Vector3 v1 = m_ViewMatrixInv[1].MultiplyPoint(Vector3.zero);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(v, v + m_HeadMatrixInv.MultiplyVector(Vector3.right)*0.25f*g);

        Gizmos.color = Color.green;
        Gizmos.DrawLine(v, v + m_HeadMatrixInv.MultiplyVector(Vector3.up)*0.25f*g );

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(v, v + m_HeadMatrixInv.MultiplyVector(Vector3.forward)*0.25f*g);

        // Frustums turn gray when the last tracking query failed.
        Gizmos.color = m_bTrackingValid ? Color.red : Color.gray;
        GizmoDrawFrustum(m_ViewMatrix[0], m_ProjectionMatrix[0]);
        
        Gizmos.color = m_bTrackingValid ? Color.blue : Color.gray;
        GizmoDrawFrustum(m_ViewMatrix[1], m_ProjectionMatrix[1]);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere( v0, 0.01f * g);
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere( v1, 0.01f * g);
        
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere( v, 0.015f * g);

        Gizmos.color = c;
    }

    public virtual void CastARTrackingUpdate()
    {
        // Without the interface or renderer the method returns early, so every matrix keeps its
        // previous value.
        CastARInterface api = CastARInterface.Instance;
        if (api == null)
            return;

        CastARRenderer renderer = CastARRenderer.Instance;
        if (renderer == null)
            return;

        CastAR.TCastARTrackingParms trackingParms = new CastAR.TCastARTrackingParms();
        CastAR.TCastARTrackingResults trackingResults = new CastAR.TCastARTrackingResults();
        CastAR.TCastARRenderResults renderResults = new CastAR.TCastARRenderResults();

        m_bTrackingValid = api.GetGlassesResults(m_nPlayerIndex, ref trackingParms, ref trackingResults, ref renderResults);
        // Caches are refreshed only when the query succeeds and the common results are flagged
        // valid; otherwise the last good matrices are reused.
        if( m_bTrackingValid && trackingResults.m_bCommonResultsValid )
        {
            //Update the cached matrices to use when drawing
            int i = 0;
            m_CachedEyeProjectionMatrix[i] = renderResults.m_LeftEyeProjectionMatrix.AsMatrix4x4();
            m_CachedEyeViewMatrix[i] = renderResults.m_LeftEyeViewMatrix.AsMatrix4x4();

            int j = 1;
            m_CachedEyeProjectionMatrix[j] = renderResults.m_RightEyeProjectionMatrix.AsMatrix4x4();
            m_CachedEyeViewMatrix[j] = renderResults.m_RightEyeViewMatrix.AsMatrix4x4();

            m_CachedHeadMatrix = trackingResults.m_CommonResults.m_PoseMatrix.AsMatrix4x4();

            //update the world-from-tracking matrix and clip planes with the tracking parms
            WFV = trackingParms.m_mTrackingFromWorld.AsMatrix4x4().inverse;
            
            // Clip planes follow the tracking parameters only on valid frames.
            m_flNear = trackingParms.m_flZNear;
            m_flFar = trackingParms.m_flZFar;
        }

        m_OriginInheritanceTransform = Matrix4x4.identity;
        m_OriginInheritanceTransformInv = Matrix4x4.identity;
        if (m_OriginTransform != null)
        {
            Vector3 vOriginPositionInheritance = Vector3.zero;
            Vector3 vOriginAngleInheritance = Vector3.zero;

            if (m_bUseOriginTranslation)
            {
                vOriginPositionInheritance = m_OriginTransform.position;
            }

            // Only the enabled Euler components are copied; the others stay 0.
            Vector3 vOriginAngle = m_OriginTransform.rotation.eulerAngles;

            if (m_bUseOriginRotationX)
            {
                vOriginAngleInheritance.x = vOriginAngle.x;
            }
            if (m_bUseOriginRotationY)
            {
                vOriginAngleInheritance.y = vOriginAngle.y;
            }
            if (m_bUseOriginRotationZ)
            {
                vOriginAngleInheritance.z = vOriginAngle.z;
            }

            // Translation times rotation, so points are rotated about the origin first and then
            // moved to the origin position.
            m_OriginInheritanceTransform =
                Matrix4x4.TRS(vOriginPositionInheritance, Quaternion.identity, Vector3.one) *
                Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(vOriginAngleInheritance), Vector3.one);

            // Used on the right of the view and head matrices, so world points are first brought
            // into the origin's frame.
            m_OriginInheritanceTransformInv = m_OriginInheritanceTransform.inverse;
        }

        //Update the world composition information
        m_flWorldScale = api.m_Config.m_flWorldScale;
        m_vWorldTranslation = api.m_Config.m_vWorldTranslation;
        m_vWorldRotation = api.m_Config.m_vWorldRotation;

        Matrix4x4 mWorldRotation = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(m_vWorldRotation), Vector3.one);
        Matrix4x4 mWorldTranslation = Matrix4x4.TRS(m_vWorldTranslation, Quaternion.identity, Vector3.one);

        // Rotation times translation, so points are translated first and then rotated.
        m_WorldMatrix = mWorldRotation * mWorldTranslation;

        for( int i = 0; i < 2; i++ )
        {
            //Update the render target for the next frame
            m_EyeRenderTargets[i] = renderer.m_CompositeInfo[m_nPlayerIndex].m_EyeTargets[i];

            //Update the projection matrix to use for this next frame
            m_ProjectionMatrix[i] = m_CachedEyeProjectionMatrix[i];

            //Compute the view matrix to use for this next frame by update the world translation
            //The view matrix from the sdk has the origin at the tracking origin
            //Here we compose the tracking -> world composition matrix and the internally managed world composition matrix
            Matrix4x4 localview = m_CachedEyeViewMatrix[i];

            // Only the translation column is scaled; rotation is left alone. For example, with
            // scale 2 a tracked offset of 0.4 becomes 0.2.
            localview[0, 3] /= m_flWorldScale;
            localview[1, 3] /= m_flWorldScale;
            localview[2, 3] /= m_flWorldScale; 

            // A world point goes through the origin inverse, then the world matrix, then the
            // tracked eye view.
            m_ViewMatrix[i] = localview * m_WorldMatrix * m_OriginInheritanceTransformInv;
            m_ViewMatrixInv[i] = m_ViewMatrix[i].inverse;
            m_EyeMatrix[i] = WFV * m_ViewMatrix[i];
            m_EyeMatrixInv[i] = m_EyeMatrix[i].inverse; 
            
            //Extract the position and orientation of each eye to move the camera transform appropriately
            m_EyePosition[i] = m_EyeMatrixInv[i].MultiplyPoint(Vector3.zero);
            // The forward and up axes of the inverse eye matrix give the orientation, and its
            // origin gives the eye position above.
            m_EyeOrientation[i] = Quaternion.LookRotation(m_EyeMatrixInv[i].MultiplyVector(Vector3.forward),m_EyeMatrixInv[i].MultiplyVector(Vector3.up));
        }

        // The head pose gets the same translation scaling and composition as the eye views, so
        // head and eyes stay consistent.
        Matrix4x4 headmatrix = m_CachedHeadMatrix;
        headmatrix[0, 3] /= m_flWorldScale;
        headmatrix[1, 3] /= m_flWorldScale;
        headmatrix[2, 3] /= m_flWorldScale;

        m_HeadMatrix = headmatrix * m_WorldMatrix * m_OriginInheritanceTransformInv;
        m_HeadMatrixInv = m_HeadMatrix.inverse;
        m_HeadPosition = m_HeadMatrixInv.MultiplyPoint(Vector3.zero);
        m_HeadOrientation = Quaternion.LookRotation(m_HeadMatrixInv.MultiplyVector(Vector3.forward),m_HeadMatrixInv.MultiplyVector(Vector3.up));

        // In Unity an explicitly assigned projection matrix takes precedence over fieldOfView, so
        // this value does not affect the eye projections set in CastARCapture.
        m_flFov = 35.0f;
    }

    public virtual void CastARCapture()
    {
        
        // Clip planes and field of view are assigned before the explicit projection matrices.
        m_Camera.nearClipPlane = m_flNear;
        m_Camera.farClipPlane = m_flFar;
        m_Camera.fieldOfView = m_flFov;

        for (int e = 0; e < 2; e++)
        {
            // Each eye renders into its own target with its own explicit view and projection
            // matrices.
            m_Camera.targetTexture = m_EyeRenderTargets[e];
            m_Camera.worldToCameraMatrix = m_ViewMatrix[e];
            m_Camera.projectionMatrix = m_ProjectionMatrix[e];

            // Moves the transform to the eye pose so it matches the view matrix during this eye's
            // render.
            transform.position = m_EyePosition[e];
            transform.rotation = m_EyeOrientation[e];

            m_Camera.Render();
        }

        // After both eyes render, the transform goes back to the head pose so it reflects the head
        // between captures.
        transform.position = m_HeadPosition;
        transform.rotation = m_HeadOrientation;
    }

    /// <summary>
    /// Maps the corners of the clip-space cube back to world space through the inverse of
    /// projection times view, then draws the frustum's twelve edges.
    /// </summary>
    protected void GizmoDrawFrustum(Matrix4x4 view, Matrix4x4 projection)
    {
        Matrix4x4 I = (projection * view).inverse;
        
        // With Unity's projection convention, z of -1 gives near-plane corners and z of 1 gives
        // far-plane corners.
        Vector3 p0 = I.MultiplyPoint(new Vector3(-1, -1, -1));
        Vector3 p1 = I.MultiplyPoint(new Vector3(-1, 1, -1));
        Vector3 p2 = I.MultiplyPoint(new Vector3( 1, 1, -1));
        Vector3 p3 = I.MultiplyPoint(new Vector3( 1, -1, -1));
        Vector3 p4 = I.MultiplyPoint(new Vector3(-1, -1, 1));
        Vector3 p5 = I.MultiplyPoint(new Vector3(-1, 1, 1));
        Vector3 p6 = I.MultiplyPoint(new Vector3( 1, 1, 1));
        Vector3 p7 = I.MultiplyPoint(new Vector3( 1, -1, 1));

        // Near-plane rectangle.
        Gizmos.DrawLine(p0, p1);
        Gizmos.DrawLine(p1, p2);
        Gizmos.DrawLine(p2, p3);
        Gizmos.DrawLine(p3, p0);

        // Far-plane rectangle.
        Gizmos.DrawLine(p4, p5);
        Gizmos.DrawLine(p5, p6);
        Gizmos.DrawLine(p6, p7);
        Gizmos.DrawLine(p7, p4);

        // Edges joining matching near and far corners.
        Gizmos.DrawLine(p0, p4);
        Gizmos.DrawLine(p1, p5);
        Gizmos.DrawLine(p2, p6);
        Gizmos.DrawLine(p3, p7);
    }
}
