/*
 * Three button components turn clicks into window events on the shared MessageBroker. Each one
 * subscribes in Start and stops receiving clicks when its GameObject is destroyed. The close
 * button sends a closed state for a window named by a string, while the pin and unpin buttons send
 * their own event types carrying a PanelContent.
 */
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace PrideRel
{
    [RequireComponent(typeof(Button))]
    public class ButtonCloseWindowAction : MonoBehaviour
    {
        public string target;

        void Start()
        {
            var button = this.gameObject.GetComponent<Button>();
            button.OnClickAsObservable()
                .TakeUntilDestroy(this)
                .Subscribe(_ =>
                {
                    // Listeners match on Target, so this string must equal the target of the
                    // toggle or window it should close.
                    MessageBroker.Default.Publish(new WindowChangeStateEvent(){
                        State = PanelState.Closed,
                        Target = target
                    });
                });
        }
    }

    [RequireComponent(typeof(Button))]
    public class ButtonPinWindowAction : MonoBehaviour
    {
        public PanelContent target;

        void Start()
        {
            var button = this.gameObject.GetComponent<Button>();
            button.OnClickAsObservable()
                .TakeUntilDestroy(this)
                .Subscribe(_ =>
                {
                    // Pin and unpin events carry only the target, and the event type alone tells
                    // them apart.
                    MessageBroker.Default.Publish(new ButtonPinWindowEvent()
                    {
                        Target = target
                    });
                });
        }
    }

    [RequireComponent(typeof(Button))]
    public class ButtonUnPinWindowAction : MonoBehaviour
    {
        public PanelContent target;

        void Start()
        {
            var button = this.gameObject.GetComponent<Button>();
            button.OnClickAsObservable()
                .TakeUntilDestroy(this)
                .Subscribe(_ =>
                {
                    MessageBroker.Default.Publish(new ButtonUnPinWindowEvent()
                    {
                        Target = target
                    });
                });
        }
    }
}
