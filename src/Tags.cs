/*
 * Tag strings kept as constants, so tag checks such as those in the selector and teleporter share
 * one spelling; the class adds no behaviour.
 */
using UnityEngine;

public class Tags : MonoBehaviour
{

    public const string player = "Player";
    public const string canDrag = "CanDrag";
    public const string canDesign = "CanDesign";
    public const string canRotate = "CanRotate";
    public const string mainCamera = "MainCamera";
    public const string uiCamera = "UICamera";
    public const string selector = "Selector";
    public const string respawn = "Respawn";


}
