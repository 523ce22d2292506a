/*
 * Teleports the player by moving the actor object to a World-layer point. The teleport runs only
 * when this client's selector controller is active, reports ButtonSel2LeftDown, and the sibling
 * selector state machine is Idle. LateUpdate casts the selector ray against the state machine's
 * layerMask. When the hit is on the World layer, it puts ActorGameObject half a unit above the hit
 * point. It then moves any object held in either VALNODEXPlayer hand onto that hand's position.
 */
using UnityEngine;


using VRTK;
using NewtonVR;

namespace PrideRel
{
    [RequireComponent(typeof(SelectorStateMachine))]
    public class VALNODEXSelectorTeleporter : MonoBehaviour
    {
        SelectorStateMachine m_SelectorStateMachine;

        /// <summary>
        /// This lift is added to the hit point, so the actor lands 0.5 units above the surface
        /// instead of on it.
        /// </summary>
        Vector3 OffsetY = new Vector3(0f, 0.5f, 0f);

        public GameObject ActorGameObject;

        private void Awake()
        {
            m_SelectorStateMachine = GetComponent<SelectorStateMachine>();
            // The missing reference is only logged, and the component stays enabled.
            if(ActorGameObject == null)
            {
                Debug.LogError("VALNODEXSelectorTeleporter.ActorGameObject not assigned !");
            }
        }

        private void LateUpdate()
        {
            // Another user's copy of the pointer has no controller here.
            if (m_SelectorStateMachine.SelectorController != null && m_SelectorStateMachine.SelectorController.IsActive() && m_SelectorStateMachine.SelectorController.ButtonSel2LeftDown() && m_SelectorStateMachine.ActionState == SelectorState.Idle)
            {
                RaycastHit hit;
                // The ray reaches up to 1000 units and hits only layers in the state machine's
                // layerMask, so layers outside it can be neither a target nor a blocker.
                bool wantsToTP = Physics.Raycast(m_SelectorStateMachine.SelectorController.GetSelectorRay(), out hit, 1000f, m_SelectorStateMachine.layerMask);

                Debug.Log("want Teleport: " + wantsToTP);
                if (wantsToTP)
                {
                    Debug.Log("Teleport hit info: " + hit.collider.name);
                    Debug.Log("Teleport hit layer: " + LayerMask.LayerToName(hit.collider.gameObject.layer));
                    // Only a hit on the layer named World moves the actor. A hit on any other
                    // layer in the mask is just logged.
                    if (hit.collider.gameObject.layer == LayerMask.NameToLayer("World"))
                    {
                        Debug.Log("Teleporting");

                        // The held objects are read before the actor moves, so they can be placed
                        // on their hands afterwards.
                        VALNODEXInteractable leftInteractable = VALNODEXPlayer.Instance.LeftHand.CurrentlyInteracting;
                        VALNODEXInteractable rightInteractable = VALNODEXPlayer.Instance.RightHand.CurrentlyInteracting;

                        ActorGameObject.transform.position = hit.point + OffsetY;

                        // Each held object is placed at its hand's position as read after the
                        // actor has moved. A hand holding nothing is skipped.
                        if(leftInteractable != null)
                        {
                            leftInteractable.transform.position = VALNODEXPlayer.Instance.LeftHand.transform.position;
                        }
                        if (rightInteractable != null)
                        {
                            rightInteractable.transform.position = VALNODEXPlayer.Instance.RightHand.transform.position;
                        }
                    }
                }
            }
        }
    }
}
