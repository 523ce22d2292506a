/*
 * Holds the row widgets that MetaverseList.UpdateCell fills for one metaverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class MetaverseListCell : UICell {
    public Image cellBackground;
    public Button cellMetaverseSelect;
    public Text cellMetaverseName;
    public Text cellNumUsers;
}
