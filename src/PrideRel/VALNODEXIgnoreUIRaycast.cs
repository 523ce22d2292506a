/*
 * Rejects every UI raycast on this object, so pointer events pass through to whatever lies behind
 * it.
 */
using UnityEngine;


namespace PrideRel
{
    public class VALNODEXIgnoreUIRaycast : MonoBehaviour, ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return false;
        }
    }

}
