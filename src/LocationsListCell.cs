/*
 * Row for one location, with a background, a label, select and goto buttons and a visibility
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LocationsListCell : UICell
{
	public Image cellBackground;
    public Text cellLabel;
	public Button cellSelect;
    public Button cellGotoLocation;

    public Toggle cellShowLocation;

    /// <summary>
    /// Sizes the row to newHeight and makes the goto button and the toggle squares of that side;
    /// the label's right edge moves in by two heights to leave room for them. For example,
    /// newHeight 20 gives the label offsetMax (-40, -1), makes the goto button 20 by 20 and shifts
    /// it 20 in, and makes the toggle 20 by 20.
    /// </summary>
    public override void SetCellHeight(int newHeight)
	{
		layoutElement.minHeight = newHeight;
		layoutElement.preferredHeight = newHeight;

		if (cellLabel != null)
		{
			cellLabel.GetComponent<RectTransform>().offsetMax = new Vector2(-(newHeight * 2), -1);
		}
		
		if (cellGotoLocation != null)
		{
			cellGotoLocation.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight, 0);
			cellGotoLocation.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
		}

		if (cellShowLocation != null)
		{
			cellShowLocation.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
		}
	}

}
