// Stand-in for Unity's UI-module types in namespace UnityEngine: Canvas, CanvasGroup, CanvasRenderer, RenderMode,
// ICanvasRaycastFilter, RectTransformUtility (engine stand-in, see README). Nothing is drawn.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keep canvas and canvas-group settings as plain values and map screen points onto
    /// RectTransforms. UpdateRootRect sizes a root screen-space canvas from the screen or from its
    /// camera. RectTransformUtility casts a ray from the point, hits the rect's plane and tests the
    /// hit in the rect's local space.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>
    /// Holds no mesh, color or material in this stub, unlike Unity's CanvasRenderer, which offers
    /// SetColor, SetMesh and SetMaterial.
    /// </summary>
    public sealed class CanvasRenderer : Component
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private float m_PlaneDistance = 100f;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }

        public float planeDistance
        {
            get { return m_PlaneDistance; }
            set { m_PlaneDistance = value; }
        }

        public bool isRootCanvas
        {
            get { return FindCanvas(transform.parent) == null; }
        }

        // The nearest active, enabled canvas from t upwards.
        internal static Canvas FindCanvas(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled)
                {
                    return c;
                }
            }
            return null;
        }

        // As the engine does, a root screen-space canvas covers the screen: in pixels for an overlay canvas,
        // or on the plane planeDistance in front of its camera for a camera canvas.
        internal void UpdateRootRect()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || renderMode == RenderMode.WorldSpace || !isRootCanvas)
            {
                return;
            }
            Camera cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            float width = cam == null ? Screen.width : cam.pixelWidth;
            float height = cam == null ? Screen.height : cam.pixelHeight;
            float s = scaleFactor > 0f ? scaleFactor : 1f;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(width / s, height / s);
            if (cam == null)
            {
                rt.position = new Vector3(width * 0.5f, height * 0.5f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = Vector3.one * s;
            }
            else
            {
                float worldHeight = 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                rt.position = cam.transform.position + cam.transform.forward * planeDistance;
                rt.rotation = cam.transform.rotation;
                rt.localScale = Vector3.one * (worldHeight * s / height);
            }
        }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }

    public static class RectTransformUtility
    {
        // Without a camera (overlay canvas) the screen is the world plane z = 0, in pixels.
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null)
            {
                return cam.ScreenPointToRay(screenPos);
            }
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float distance;
            if (!plane.Raycast(ray, out distance))
            {
                return false;
            }
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 worldPoint;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 localPoint;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out localPoint) && rect.rect.Contains(localPoint);
        }
    }
}
