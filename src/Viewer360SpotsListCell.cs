using UnityEngine;
using UnityEngine.UI;

// Represents an element in our list.
public class Viewer360SpotsListCell : UICell
{
	public Image cellContentImage;
	public Image cellContentVideo;
	public Text cellLabel;
	public Button cellGotoSpot;
	public Button cellShowContent;

	/// <summary>
	/// Every icon and button is square with a side equal to the row height.
	/// </summary>
	public override void SetCellHeight( int newHeight )
	{
		// this line is important - our layout system uses this
		// to calculate the total size of all rows within the list.
		layoutElement.minHeight = newHeight;
		layoutElement.preferredHeight = newHeight;
		
		if(cellContentImage != null) {
			// Resizes the parent of the image, which is the icon's slot.
			cellContentImage.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
		}
		
		if(cellLabel != null) {
			cellLabel.GetComponent<RectTransform>().offsetMin = new Vector2(newHeight, 1.0f); // [0] = Left ; [1] = Bottom
			// Leaves one row height free on the left and two on the right. At height 40 that is 40
			// and 80, space for the icon and two buttons.
			cellLabel.GetComponent<RectTransform>().offsetMax = new Vector2(-(newHeight*2), 1.0f); // [0] = Right ; [1] = Top
		}
		
		if(cellGotoSpot != null) {
			// Shifts the go-to button one height in from the right edge, beside the show-content
			// button.
			cellGotoSpot.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight, 0f);
			cellGotoSpot.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
		}
		
		if(cellShowContent != null) {
			cellShowContent.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
		}
	}
}
