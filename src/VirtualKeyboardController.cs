/*
 * A keyboard editor controller whose CheckState ignores every state change.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualKeyboardController : EditorController
{
    public override void CheckState(bool HoloBoardActive, GameObject SelectedObject)
    {
        // do nothing
    }
}
