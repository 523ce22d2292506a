/*
 * Lays out one row of the views list, sizing its parts from the row height so that the label
 * leaves room for two square controls on the right.
 */
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ViewsListCell : UICell
{
    public Image cellBackground;
    public Text cellLabel;
    public Button cellSelect;
    public Button cellGotoSpot;
    public Toggle cellShowSpots;

    public override void SetCellHeight(int newHeight)
    {
        layoutElement.minHeight = newHeight;
        layoutElement.preferredHeight = newHeight;

        // For a height of 40, the label's right edge sits 80 in, the goto button is 40×40 with its
        // right edge 40 in, and the toggle is 40×40.
        if (cellLabel != null)
            cellLabel.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight * 2, -1);

        if (cellGotoSpot != null)
        {
            cellGotoSpot.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight, 0);
            cellGotoSpot.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }

        if (cellShowSpots != null)
            cellShowSpots.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
    }
}
