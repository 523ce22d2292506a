// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (engine stand-in, see README).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Hits the canvas' graphics whose rectangles contain the pointer as seen from the event camera.
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        [SerializeField] private bool m_IgnoreReversedGraphics = true;

        public bool ignoreReversedGraphics
        {
            get { return m_IgnoreReversedGraphics; }
            set { m_IgnoreReversedGraphics = value; }
        }

        public override Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay
                    || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
                {
                    return null;
                }
                return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            }
        }

        public override int sortOrderPriority
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                return canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : int.MinValue;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isActiveAndEnabled)
            {
                return;
            }
            canvas.UpdateRootRect();
            Camera cam = eventCamera;
            Vector2 position = eventData.position;
            Ray ray = RectTransformUtility.ScreenPointToRay(cam, position);

            // Graphics in drawing order: a later one (higher depth) lies on top.
            List<Graphic> graphics = new List<Graphic>();
            CollectGraphics(canvas.transform, canvas.transform, graphics);
            for (int depth = graphics.Count - 1; depth >= 0; depth--)
            {
                Graphic graphic = graphics[depth];
                Transform t = graphic.transform;
                if (!graphic.raycastTarget || graphic.rectTransform == null
                    || !RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, position, cam)
                    || !graphic.Raycast(position, cam))
                {
                    continue;
                }
                Vector3 forward = t.forward;
                if (ignoreReversedGraphics && Vector3.Dot(cam == null ? Vector3.forward : cam.transform.forward, forward) <= 0f)
                {
                    continue;
                }
                // Unity also skips a graphic that lies beyond the event camera's far clip plane;
                // no such check is made here.
                float distance = 0f;
                if (cam != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
                {
                    distance = Vector3.Dot(forward, t.position - ray.origin) / Vector3.Dot(forward, ray.direction);
                    if (distance < 0f)
                    {
                        continue;
                    }
                }
                RaycastResult result = new RaycastResult();
                result.gameObject = graphic.gameObject;
                result.module = this;
                result.distance = distance;
                result.index = resultAppendList.Count;
                // Here depth is the graphic's place in this hierarchy walk; Unity reports the
                // graphic's draw depth from its canvas renderer instead.
                result.depth = depth;
                // sortingLayer stays unset; Unity also copies the canvas' sortingLayerID into the
                // result.
                result.sortingOrder = canvas.sortingOrder;
                result.screenPosition = position;
                result.worldPosition = ray.origin + ray.direction * distance;
                result.worldNormal = -forward;
                resultAppendList.Add(result);
            }
        }

        // Depth-first over the active hierarchy; nested canvases are left to their own raycasters.
        private static void CollectGraphics(Transform t, Transform root, List<Graphic> graphics)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            if (t != root)
            {
                Canvas nested = t.GetComponent<Canvas>();
                if (nested != null && nested.isActiveAndEnabled)
                {
                    return;
                }
            }
            foreach (Graphic graphic in t.GetComponents<Graphic>())
            {
                if (graphic.isActiveAndEnabled)
                {
                    graphics.Add(graphic);
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                CollectGraphics(t.GetChild(i), root, graphics);
            }
        }
    }
}
