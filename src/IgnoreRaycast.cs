using UnityEngine;
using UnityEngine.UI;

public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// Always false, so this graphic never catches pointer events and clicks reach what lies
    /// behind.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // ignore all raycast on this object 
        return false;
    }
}
