/*
 * Base for components holding a named document that ShowDataSheet hands to a viewer when shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrideRel;

public abstract class DocViewerBase : MonoBehaviour {
    public bool autoActive = false;
    public string docName;
    protected bool show = false;

    public abstract void ShowDataSheet(bool isShowing);
}
