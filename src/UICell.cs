/*
 * The base row component. RequireComponent guarantees the LayoutElement that Awake looks up.
 * SetCellHeight sets the row's minimum and preferred height and makes each child button and toggle
 * height x height; subclasses override it for custom layouts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class UICell : MonoBehaviour
{
    public LayoutElement layoutElement;

    public void Awake()
    {
        layoutElement = transform.GetComponent<LayoutElement>();
    }

    public virtual  void SetCellHeight(int newHeight)
    {
        layoutElement.minHeight = newHeight;
        layoutElement.preferredHeight = newHeight;

        // GetComponentsInChildren also checks this object, and by default it skips inactive
        // children.
        Button[] buttons = transform.GetComponentsInChildren<Button>();

        if (buttons != null)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);

            }

        }
 
        Toggle[] toggles = transform.GetComponentsInChildren<Toggle>();

        if (toggles != null)
        {
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].GetComponent<RectTransform>().sizeDelta = new Vector2(newHeight, newHeight);

            }

        }

    }
}
