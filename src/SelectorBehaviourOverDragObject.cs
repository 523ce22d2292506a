using UnityEngine;

/// <summary>
/// While hovering a draggable object, the second button requests ownership. The animator flag
/// follows whether this client owns it.
/// </summary>
public class SelectorBehaviourOverDragObject : StateMachineBehaviour {

    SelectorStateMachine stateMachine;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        stateMachine = animator.gameObject.GetComponent<SelectorStateMachine>();
        if (stateMachine.photonView.isMine)
            stateMachine.photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.OverDragObject);
        // Reuses the free-move material.
        animator.gameObject.GetComponent<Renderer>().material = stateMachine.selectorFreeMove;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // stateMachine stays null until OnStateEnter has run for this instance.
        if(stateMachine != null && stateMachine.hit.collider != null)
        {
            // Récupère la photonView du lastHit
            PhotonView overObjectPhotonView = stateMachine.GetOveredObjectPhotonView();
            
            // Si l'objet hitted à une photonView, requeste son ownership
            if (overObjectPhotonView != null && stateMachine.SelectorController.ButtonSel2LeftPressed() == true)
            {
                // There is no isMine check, so the request is sent even when this client already
                // owns the object.
                overObjectPhotonView.RequestOwnership();
            }

            // check si on est owner
            if (overObjectPhotonView != null && overObjectPhotonView.ownerId == PhotonNetwork.player.ID)
            {
                // set le selectedObj
                stateMachine.SelectedObject = stateMachine.hit.collider.gameObject;

                if (animator.GetBool("IsMineSelectedObject") == false)
                {
                    animator.SetBool("IsMineSelectedObject", true);
                }
            }
            else
            {
                // Also cleared while a request is still pending.
                if(animator.GetBool("IsMineSelectedObject") == true)
                {
                    animator.SetBool("IsMineSelectedObject", false);
                }
            }
        }

        
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
