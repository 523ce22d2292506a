/*
 * Base for toolbars that ContentController resizes; each subclass decides how to apply a new line
 * height.
 */
using UnityEngine;
using Valve.VR;

namespace PrideRel
{
    public abstract class ContentToolbarController : MonoBehaviour
    {
        public abstract void SetLineHeight(int newHeight);
    }
}
