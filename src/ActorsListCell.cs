/*
 * Lays out one player row so its parts follow the row height. The name, talking indicator and two
 * buttons are set in from the right edge in steps of one height, and the three icons are squares
 * of that height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActorsListCell : UICell {
    
    public Text cellActorName;

    public Image cellActorIsTalking;
    public Button cellFoundActor;
    public Button cellRespawnActor;

    public override void SetCellHeight(int newHeight)            // Cells can be resized at run time by the UIList
    {
        layoutElement.minHeight = newHeight;
        layoutElement.preferredHeight = newHeight;

        if (cellActorName != null)
        {
            // The name's right edge stops three heights short of the right edge, leaving room for
            // the three squares. At height 40 it ends 120 units in.
            cellActorName.GetComponent<RectTransform>().offsetMax = new Vector2(-(newHeight * 3), -1);
        }

        if(cellActorIsTalking != null)
        {
            // offsetMax moves the right edge in by two heights, then sizeDelta makes the image a
            // height-sized square.
            cellActorIsTalking.GetComponent<RectTransform>().offsetMax = new Vector2(-(newHeight * 2), 0);
            cellActorIsTalking.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }

        if (cellFoundActor != null)
        {
            cellFoundActor.GetComponent<RectTransform>().offsetMax = new Vector2(-newHeight, 0);
            cellFoundActor.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }

        if (cellRespawnActor != null)
        {
            cellRespawnActor.GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);
        }
    }
}
