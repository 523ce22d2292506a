/*
 * Keeps a toggle and a named window in step both ways. Toggling publishes an opened or closed
 * event for target, and any such event for that target sets the toggle back.
 */
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

namespace PrideRel
{
    [RequireComponent(typeof(Toggle))]
    public class IconToggleAction : MonoBehaviour
    {
        public string target;

        Toggle m_Toggle;

        void Start()
        {
            m_Toggle = this.gameObject.GetComponent<Toggle>();

            m_Toggle.OnValueChangedAsObservable()
                .TakeUntilDestroy(this)
                .Subscribe(isOn =>
                {
                    MessageBroker.Default.Publish(new WindowChangeStateEvent()
                    {
                        State = isOn ? PanelState.Opened : PanelState.Closed,
                        Target = target
                    });
                });

            MessageBroker.Default.Receive<WindowChangeStateEvent>()
                .TakeUntilDestroy(this)
                .Subscribe(OnWindowChangeState);
        }

        private void OnWindowChangeState(WindowChangeStateEvent evt)
        {
            if (target.Equals(evt.Target))
            {
                // Setting isOn to a new value fires the change event and republishes the same
                // state, and the repeat finds the value unchanged, which ends the loop.
                m_Toggle.isOn = evt.State == PanelState.Opened;
            }
        }
    }
}
