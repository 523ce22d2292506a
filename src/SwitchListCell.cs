/*
 * A row with a label and a toggle. SetCellHeight replaces the base version: it makes the toggle
 * height x height and pulls the label's right edge in by twice the height. For example, height 30
 * gives a label offset of -60 and a top inset of -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchListCell : UICell
{
    public Text cellLabel;
    public Toggle cellSwitch;

    public override void SetCellHeight(int newHeight)
    {
        layoutElement.minHeight = newHeight;
        layoutElement.preferredHeight = newHeight;

        if (cellLabel != null)
        {
            cellLabel.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight * 2, -1);
        }

        if (cellSwitch != null)
        {
            cellSwitch.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }
    }
}
