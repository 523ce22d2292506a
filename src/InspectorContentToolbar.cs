/*
 * Resizes a toolbar row to the UI line height broadcast through the message broker, until this
 * object is destroyed.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using PrideRel;

public class InspectorContentToolbar : MonoBehaviour {
    [SerializeField]
    public RectTransform SwitchIsEnable;
    [SerializeField]
    public RectTransform InputObjectName;

   


    // Use this for initialization
    void Start() {
        MessageBroker.Default
            .Receive<UserInterfaceLineHeightEvent>()
            .TakeUntilDestroy(this)
            .Subscribe(OnUserInterfaceLineHeight);
    }

    private void OnUserInterfaceLineHeight(UserInterfaceLineHeightEvent evt) {
        // Two units less than the line height, so a height of 24 makes the switch 22 by 22. Either
        // element is skipped when it is unassigned.
        int lineHeight = evt.Height - 2;
        
        if (SwitchIsEnable != null) {
            SwitchIsEnable.sizeDelta = new Vector2(lineHeight, lineHeight);
        }
        if (InputObjectName != null) {
            InputObjectName.offsetMin = new Vector2(lineHeight, 0);
            InputObjectName.sizeDelta = new Vector2(-lineHeight, lineHeight);
        }
    }
}
