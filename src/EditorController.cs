/*
 * Base for editor panels that show or hide through the object's CanvasGroup; CheckState does
 * nothing here and can be overridden by subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrideRel;
using UniRx;

public class EditorController : MonoBehaviour
{
    public bool ActiveState;

    public virtual void CheckState(bool HoloBoardActive, GameObject SelectedObject)
    {

    }


    /// <summary>
    /// Needs a CanvasGroup on the same object. True makes it fully visible and clickable; false
    /// makes it invisible and lets raycasts pass through.
    /// </summary>
    public void SetState(bool IsActive)
    {
        ActiveState = IsActive;

        if (IsActive == true)
        {
            gameObject.GetComponent <CanvasGroup>().alpha = 1;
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
