// Stand-in for Unity's UnityEngine.Camera and CameraClearFlags (engine stand-in, see README). Rendering
// keeps values only; the projection (perspective, or the matrices a script sets) and the screen/world
// conversions are real, with the pixel size taken from Screen (or the target texture).
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private float m_Depth;
        [SerializeField] private RenderTexture m_TargetTexture;
        private float m_Aspect = -1f;
        private bool m_CustomProjection;
        private Matrix4x4 m_Projection;
        private bool m_CustomView;
        private Matrix4x4 m_View;

        // The enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
                {
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public CameraClearFlags clearFlags
        {
            get { return m_ClearFlags; }
            set { m_ClearFlags = value; }
        }

        public Color backgroundColor
        {
            get { return m_BackgroundColor; }
            set { m_BackgroundColor = value; }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public float depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public Rect pixelRect
        {
            get
            {
                float w = m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
                float h = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
                float x0 = Clamp01(m_Rect.x), y0 = Clamp01(m_Rect.y);
                float x1 = Clamp01(m_Rect.x + m_Rect.width), y1 = Clamp01(m_Rect.y + m_Rect.height);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
        }

        public int pixelWidth
        {
            get { return Mathf.RoundToInt(pixelRect.width); }
        }

        public int pixelHeight
        {
            get { return Mathf.RoundToInt(pixelRect.height); }
        }

        // Width over height of the pixel rect, unless a script set it.
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                {
                    return m_Aspect;
                }
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // OpenGL-style perspective from fieldOfView, aspect and the clip planes, unless a script set one.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_CustomProjection)
                {
                    return m_Projection;
                }
                float f = 1f / (float)System.Math.Tan(m_FieldOfView * 0.5 * System.Math.PI / 180.0);
                float n = m_NearClipPlane, fa = m_FarClipPlane;
                Matrix4x4 m = new Matrix4x4();
                m[0, 0] = f / aspect;
                m[1, 1] = f;
                m[2, 2] = -(fa + n) / (fa - n);
                m[2, 3] = -2f * fa * n / (fa - n);
                m[3, 2] = -1f;
                return m;
            }
            set
            {
                m_Projection = value;
                m_CustomProjection = true;
            }
        }

        // World to camera space (camera looks down -Z), from the Transform unless a script set one.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (m_CustomView)
                {
                    return m_View;
                }
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                for (int c = 0; c < 4; c++)
                {
                    m[2, c] = -m[2, c];
                }
                return m;
            }
            set
            {
                m_View = value;
                m_CustomView = true;
            }
        }

        // Draws nothing: rendering keeps values only.
        public void Render()
        {
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
            Vector4 clip = Transform4(projectionMatrix, new Vector4(view.x, view.y, view.z, 1f));
            Rect r = pixelRect;
            float w = clip.w != 0f ? clip.w : 1e-7f;
            return new Vector3(r.x + (clip.x / w + 1f) * 0.5f * r.width, r.y + (clip.y / w + 1f) * 0.5f * r.height, -view.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float nx = (position.x - r.x) / r.width * 2f - 1f;
            float ny = (position.y - r.y) / r.height * 2f - 1f;
            Matrix4x4 proj = projectionMatrix;
            Vector4 depthClip = Transform4(proj, new Vector4(0f, 0f, -position.z, 1f));
            float nz = depthClip.w != 0f ? depthClip.z / depthClip.w : depthClip.z;
            Vector4 v = Transform4(proj.inverse, new Vector4(nx, ny, nz, 1f));
            Vector3 view = v.w != 0f ? new Vector3(v.x / v.w, v.y / v.w, v.z / v.w) : new Vector3(v.x, v.y, v.z);
            return worldToCameraMatrix.inverse.MultiplyPoint(view);
        }

        // A ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, m_FarClipPlane));
            return new Ray(near, far - near);
        }

        private static float Clamp01(float v)
        {
            return v < 0f ? 0f : (v > 1f ? 1f : v);
        }

        private static Vector4 Transform4(Matrix4x4 m, Vector4 v)
        {
            return new Vector4(
                m[0, 0] * v.x + m[0, 1] * v.y + m[0, 2] * v.z + m[0, 3] * v.w,
                m[1, 0] * v.x + m[1, 1] * v.y + m[1, 2] * v.z + m[1, 3] * v.w,
                m[2, 0] * v.x + m[2, 1] * v.y + m[2, 2] * v.z + m[2, 3] * v.w,
                m[3, 0] * v.x + m[3, 1] * v.y + m[3, 2] * v.z + m[3, 3] * v.w);
        }
    }
}
