/*
 * Drags a canvas around the viewer by turning its pivot, and holds sphere and plane intersection
 * helpers. OnDragBegin and OnDrag cast the ray of any selector whose second left button is pressed
 * onto the canvas plane. The hit point, seen from the PresenterHoloBoardMode position, becomes two
 * angles against that transform's right and up axes. OnDrag adds the change since the last sample,
 * in degrees, to the canvas position, then calls OnDragBegin so the next step is measured from
 * there. OnDragBegin must run before the first OnDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PrideRel;

public class HoloPanelController : MonoBehaviour
{

    private Vector2 CanvasStartRot;

    /// <summary>
    /// Radian angles of the last sampled hit point: x against the right axis, y negated against the
    /// up axis.
    /// </summary>
    private Vector2 CameraLastRotation;

    private Vector2 CameraNewRotation;

    public HoloCanvas holoCanvas;

    public string CanvasName;

    private Vector3 LastPos;

    private Vector3 NewPos;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnDragBegin()
    {
        // If several selectors are pressed, the last one in the list sets the start point.
        for (int i = 0; i < PrideRel.VALNODEXCanvasInputModule.Instance.InputSelectors.Count; i++)
        {
            if (PrideRel.VALNODEXCanvasInputModule.Instance.InputSelectors[i].ButtonSel2LeftPressed())
            {
                Ray selectorRay = PrideRel.VALNODEXCanvasInputModule.Instance.InputSelectors[i].GetSelectorRay();

                // The plane runs through the canvas, facing against its forward axis. A ray
                // parallel to it leaves LastPos at zero.
                LinePlaneIntersection(out LastPos, selectorRay.origin, selectorRay.direction, -holoCanvas.m_canvas.transform.forward, holoCanvas.m_canvas.transform.position);

                CameraLastRotation.x = AngleVectorPlane(LastPos - PrideRel.PresenterHoloBoardMode.Instance.transform.position, PrideRel.PresenterHoloBoardMode.Instance.transform.right);
                // Negated because CanvasPos.y becomes the pivot's X rotation, where a positive
                // angle tilts down, so a higher hit turns the canvas upward.
                CameraLastRotation.y = -AngleVectorPlane(LastPos - PrideRel.PresenterHoloBoardMode.Instance.transform.position, PrideRel.PresenterHoloBoardMode.Instance.transform.up);

            }
        }
    }

    public void OnDrag()
    {	
        for (int i = 0; i < PrideRel.VALNODEXCanvasInputModule.Instance.InputSelectors.Count; i++) {
            if (PrideRel.VALNODEXCanvasInputModule.Instance.InputSelectors[i].ButtonSel2LeftPressed())
            {
                Ray selectorRay = PrideRel.VALNODEXCanvasInputModule.Instance.InputSelectors[i].GetSelectorRay();
                LinePlaneIntersection(out NewPos, selectorRay.origin, selectorRay.direction, -holoCanvas.m_canvas.transform.forward, holoCanvas.m_canvas.transform.position);
            }
        }

        // Runs even when no selector is pressed, using the NewPos kept from the previous call.
        CameraNewRotation.x = AngleVectorPlane(NewPos - PrideRel.PresenterHoloBoardMode.Instance.transform.position, PrideRel.PresenterHoloBoardMode.Instance.transform.right);
        CameraNewRotation.y = -AngleVectorPlane(NewPos - PrideRel.PresenterHoloBoardMode.Instance.transform.position, PrideRel.PresenterHoloBoardMode.Instance.transform.up);

        Vector2 tmp;
        // 57.29578 converts radians to degrees, so a change of 0.1 rad moves CanvasPos.x by about
        // 5.73.
        tmp.x = holoCanvas.CanvasPos.x + (CameraNewRotation.x - CameraLastRotation.x) * 57.29578f;
        tmp.y = holoCanvas.CanvasPos.y + (CameraNewRotation.y - CameraLastRotation.y) * 57.29578f;

        // Acos gives NaN once the dot product leaves -1..1, as rounding can do.
        if (!float.IsNaN(tmp.x) && !float.IsNaN(tmp.y))
        {
            holoCanvas.MoveHoloCanvas(tmp);
            // Resamples the start angles with the canvas in its new place, so each call adds only
            // the movement since the previous one.
            OnDragBegin();
        }
        else
        {
            Debug.Log("OnDrag:tmp IS NAN" + tmp);
            Debug.Log("OnDrag:holoCanvas.CanvasPos" + holoCanvas.CanvasPos);
            return;
        }
        
    }

    /// <summary>
    /// The pin flag changes only when it differs. Visibility changes only while the holo board is
    /// active and this object has a Canvas, and then a CanvasGroup is also needed.
    /// </summary>
    public void SetPinned(bool isPinned) {

        if (holoCanvas != null && holoCanvas.Pinned != isPinned) {
            holoCanvas.Pinned = isPinned;
        }

        if (PrideRel.PresenterHoloBoardMode.Instance.HoloBoardActive == true && gameObject.GetComponent<Canvas>() != null)
        {
            if (isPinned == true)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 1;
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
                gameObject.GetComponent<CanvasGroup>().interactable = true;
            }
            else
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 0;
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                gameObject.GetComponent<CanvasGroup>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Returns the intersection nearer to start, or Vector3.zero when the line misses the sphere.
    /// </summary>
    public Vector3 LineToSphere(Vector3 start, Vector3 end, Vector3 center, float radius)
    {
        Vector3 intersection1;
        Vector3 intersection2;
        SegmentIntersections(start, end, center, radius, out intersection1, out intersection2);
        return intersection1;
    }

    /// <summary>
    /// Solves a t² + b t + c = 0 for points start + t(end - start) and returns their count: 0 with
    /// both outputs zero, 1 at a tangent, or 2 ordered by distance from start. t is not limited to
    /// 0..1, so points beyond the segment count.
    /// </summary>
    public int SegmentIntersections(Vector3 start, Vector3 end, Vector3 center, float radius, out Vector3 intersection1, out Vector3 intersection2)
    {
        Vector4 coefficients = ComputeSegmentIntersection(start, end, center, radius);
        intersection1 = Vector3.zero;
        intersection2 = Vector3.zero;

        if (coefficients.w < 0)
        {
            return 0;
        }
        else if (coefficients.w == 0)
        {
            float t = (-coefficients.y) / (2 * coefficients.x);
            intersection1 = start + t * (end - start);
            return 1;
        }
        else if (coefficients.w > 0)
        {
            Vector3 possibleIntersection1 = Vector3.zero;
            Vector3 possibleIntersection2 = Vector3.zero;

            // For example, start (0,0,-2), end (0,0,2) and a unit sphere at the origin give a =
            // 16, b = -16, c = 3 and delta = 64. That makes t 0.75 and 0.25, so intersection1 is
            // (0,0,-1) and intersection2 is (0,0,1).
            float t = (-coefficients.y + Mathf.Sqrt(Mathf.Pow(coefficients.y, 2) - 4 * coefficients.x * coefficients.z)) / (2 * coefficients.x);
            possibleIntersection1 = start + t * (end - start);
            t = (-coefficients.y - Mathf.Sqrt(Mathf.Pow(coefficients.y, 2) - 4 * coefficients.x * coefficients.z)) / (2 * coefficients.x);
            possibleIntersection2 = start + t * (end - start);

            float possibleDistance1 = Vector3.Distance(start, possibleIntersection1);
            float possibleDistance2= Vector3.Distance(start, possibleIntersection2);

            if (possibleDistance1 < possibleDistance2)
            {
                intersection1 = possibleIntersection1;
                intersection2 = possibleIntersection2;
            }
            else
            {
                intersection1 = possibleIntersection2;
                intersection2 = possibleIntersection1;
            }

            return 2;
        }

        // Reached only when delta is NaN, which fails all three comparisons.
        return 0;
    }

    Vector4 ComputeSegmentIntersection(Vector3 start, Vector3 end, Vector3 center, float radius)
    {
        Vector3 direction = end - start;
        float a = direction.sqrMagnitude;
        Vector3 difference = start - center;
        float b = 2 * (direction.x * difference.x + direction.y * difference.y + direction.z * difference.z);
        // This is |start - center|² - radius², written out term by term.
        float c = Mathf.Pow(center.x, 2) + Mathf.Pow(center.y, 2) + Mathf.Pow(center.z, 2) + Mathf.Pow(start.x, 2) + Mathf.Pow(start.y, 2) + Mathf.Pow(start.z, 2) - 2 * (center.x * start.x + center.y * start.y + center.z * start.z) - Mathf.Pow(radius, 2);
        float delta = b * b - 4 * a * c;
        return new Vector4(a, b, c, delta);
    }

    /// <summary>
    /// Returns π/2 - acos(dot), the angle to the plane, with the vector normalized; the normal
    /// must be a unit vector. For example, a dot of 0.5 gives about 0.524 rad.
    /// </summary>
    float AngleVectorPlane(Vector3 vector, Vector3 normal)
    {
        float tmpDot = Vector3.Dot(vector.normalized, normal);
        float tmpAcos = Mathf.Acos(tmpDot);

        float angle = (Mathf.PI / 2) - tmpAcos;
        return angle;
    }

    /// <summary>
    /// Returns false with a zero intersection when the line is parallel to the plane.
    /// </summary>
    public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planeNormal, Vector3 planePoint)
    {
        intersection = Vector3.zero;

        float tmpLength;
        float tmpDotNumerator = Vector3.Dot(planePoint - linePoint, planeNormal);
        float tmpDotDenominator = Vector3.Dot(lineVec, planeNormal);

        if (tmpDotDenominator != 0)
        {
            // The length is divided by the dot with lineVec as given but applied along the
            // normalized lineVec, so lineVec must be a unit vector for the point to land on the
            // plane. For example, the origin, direction (0,0,1) and plane point (0,0,5) give
            // (0,0,5).
            tmpLength = tmpDotNumerator / tmpDotDenominator;
            intersection = linePoint + Vector3.Normalize(lineVec) * tmpLength;

            return true;
        }

        return false;
    }
}
