/*
 * A primitive-list row with a label and two square buttons, laid out for a given height.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrimitivesListCell : UICell
{
    public Text cellLabel;
    public Button cellGotoPrimitive;
    public Button cellKillPrimitive;

    /// <summary>
    /// Replaces the base sizing with an explicit layout. Both buttons become height x height, the
    /// go button's right edge moves in by one height, and the label's right edge moves in by two
    /// heights. For example, height 30 gives buttons of 30x30, a go offset of -30 and a label
    /// offset of -60.
    /// </summary>
    public override void SetCellHeight(int newHeight)
    {
        layoutElement.minHeight = newHeight;
        layoutElement.preferredHeight = newHeight;

        if (cellLabel != null)
        {
            cellLabel.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight * 2, 1);
        }

        if (cellGotoPrimitive != null)
        {
            cellGotoPrimitive.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight, 0);
            cellGotoPrimitive.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }

        if (cellKillPrimitive != null)
        {
            cellKillPrimitive.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }
    }
}
