/*
 * Holds the component-name label and the transform editor row that InspectorList toggles.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InspectorListCell : MonoBehaviour
{
    public Text cellComponentName;
    public GameObject TransformField;
}
