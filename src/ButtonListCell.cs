/*
 * Sizes a row that holds a text label and a button to the height the list gives it. The button
 * becomes a square of that height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonListCell : UICell {
    
    public Text cellLabel;
    public Button cellButton;

    public override void SetCellHeight(int newHeight)            // Cells can be resized at run time by the UIList
    {
        layoutElement.minHeight = newHeight;
        layoutElement.preferredHeight = newHeight;

        if (cellLabel != null)
        {
            cellLabel.GetComponent<RectTransform>().offsetMax = new Vector2(1, -1);
            // The label is two units smaller than the height: height 30 gives a 28 by 28 label.
            cellLabel.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight - 2, newHeight - 2);
        }

        if (cellButton != null)
        {
            cellButton.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }
    }
}
