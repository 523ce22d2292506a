/*
 * Keeps this RectTransform the same visible size while its parent's scale changes, by dividing a
 * stored base size by the parent's local scale. Awake captures the base size once. LateUpdate
 * repeats the division every frame, and OnTransformParentChanged repeats it after reparenting. For
 * example, a 200x100 base under a parent scaled 2 becomes 100x50.
 */
using UnityEngine;
using UnityEngine.UI;

public class PdfScaler : MonoBehaviour
{
    private RectTransform parentRectTransform; 
    /// <summary>
    /// The unscaled reference size captured in Awake; every later resize starts from it.
    /// </summary>
    private Vector2 zoneSize;
    // Use this for initialization 
    void Awake()
    {
        parentRectTransform = transform.parent.GetComponent<RectTransform>();

        // Get Parentscale
        Vector2 parentScale = transform.parent.localScale;

        // Vector2 is a struct, so zoneSize keeps the original size while the zoneDim copy is
        // divided.
        Vector2 zoneDim = zoneSize = transform.GetComponent<RectTransform>().sizeDelta;

        zoneDim.x /= parentScale.x;
        zoneDim.y /= parentScale.y;

        Debug.Log("NewDim: " + zoneDim);

        transform.GetComponent<RectTransform>().sizeDelta = zoneDim;
    }

    void LateUpdate()
    {
        
        // Get Parentscale
        Vector2 parentScale = transform.parent.localScale;

        // Starting from zoneSize rather than the current sizeDelta keeps the division from
        // compounding frame after frame.
        Vector2 zoneDim = zoneSize;

        zoneDim.x /= parentScale.x;
        zoneDim.y /= parentScale.y;

        Debug.Log("NewDim: " + zoneDim);

        transform.GetComponent<RectTransform>().sizeDelta = zoneDim;
    }

    void OnTransformParentChanged()
    {
        // Get Parentscale
        Vector2 parentScale = transform.parent.localScale;

        Vector2 zoneDim = zoneSize;

        zoneDim.x /= parentScale.x;
        zoneDim.y /= parentScale.y;

        Debug.Log("NewDim: " + zoneDim);

        transform.GetComponent<RectTransform>().sizeDelta = zoneDim;
    }
}
