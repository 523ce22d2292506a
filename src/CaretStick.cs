/*
 * On its first selection, moves an input field's caret up by upp and right by rightt.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class CaretStick : MonoBehaviour, ISelectHandler {

    private bool alreadyFixed = false;
    public float upp;
    public float rightt;

    public void OnSelect(BaseEventData eventData)
    {
        if (alreadyFixed)
            return;

        // The flag is set first, so later selections don't add the offset again. The caret is the
        // child named after this object plus " Input Caret".
        alreadyFixed = true;

        string inputCaretName = this.gameObject.name + " Input Caret";

        RectTransform _inputCaret;
        _inputCaret = (RectTransform)transform.Find(inputCaretName);

        Vector2 anchoredPosition = _inputCaret.anchoredPosition;
        anchoredPosition.y += upp;
        anchoredPosition.x += rightt;

        _inputCaret.anchoredPosition = anchoredPosition;
    }
}
