/*
 * Runs while the selector hovers a level-editor design object. It shows the matching material. On
 * the owner's ButtonSel2LeftDown, it selects the hovered object and requests ownership if another
 * player holds it; with no PhotonView it clears the selection. Each update it also broadcasts the
 * hovered object's edit mode when it differs from the animator's SelectedObjectEditMode. It keeps
 * IsMineSelectedObject in step with who owns the selected object.
 */
using UnityEngine;

using LE_LevelEditor.Core;

public class SelectorBehaviourOverDesignObject : StateMachineBehaviour {

    SelectorStateMachine stateMachine;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        stateMachine = animator.gameObject.GetComponent<SelectorStateMachine>();
        animator.gameObject.GetComponent<Renderer>().material = stateMachine.selectorOverDesignObject;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(stateMachine.photonView.isMine && stateMachine.SelectorController.ButtonSel2LeftDown())
        {
            if(stateMachine.GetOveredObjectPhotonView() != null)
            {
                if (!stateMachine.GetOveredObjectPhotonView().isMine)
                {
                    Debug.Log("Selector Over Design Object, RequestOwnership");
                    stateMachine.GetOveredObjectPhotonView().RequestOwnership();
                }
                // The object is selected right away, before any ownership is granted, and the
                // checks below update IsMineSelectedObject once ownership changes.
                stateMachine.SelectedObject = stateMachine.GetOveredObjectPhotonView().gameObject;
            }
            else
            {
                stateMachine.SelectedObject = null;
            }
            
        }

        // There is no ownership check here, so every client in this state keeps sending the RPC on
        // each update until the animator's SelectedObjectEditMode equals the hovered object's
        // mode.
        if(stateMachine.overedObject != null && stateMachine.overedObject.GetComponent<LE_Object>() != null)
        {
            if(animator.GetInteger("SelectedObjectEditMode") != (int)stateMachine.overedObject.GetComponent<LE_Object>().EditMode)
            {
                stateMachine.photonView.RPC("AdjustSelectedObjectEditMode", PhotonTargets.All, (int)stateMachine.overedObject.GetComponent<LE_Object>().EditMode);
            }
        }

        if (stateMachine.SelectedObject != null)
        {
            PhotonView selectedObjectPhotonView = stateMachine.GetSelectedObjectPhotonView();

            if(selectedObjectPhotonView != null)
            {
                // The flag is cleared as soon as another player owns the selected object.
                if (selectedObjectPhotonView.ownerId != PhotonNetwork.player.ID)
                {
                    if (animator.GetBool("IsMineSelectedObject") == true)
                    {
                        animator.SetBool("IsMineSelectedObject", false);
                    }
                }
            }

            if (stateMachine.overedObject != null)
            {
                if (stateMachine.overedObject.GetComponent<LE_Object>() != null && stateMachine.SelectedObject.GetComponent<LE_Object>() != null)
                {
                    // The flag is set only when both objects are LE_Objects, the selected one's
                    // EditMode is None, and this player owns it.
                    if (stateMachine.SelectedObject.GetComponent<LE_Object>().EditMode == LE_EditMode.None)
                    {
                        if (selectedObjectPhotonView != null && selectedObjectPhotonView.ownerId == PhotonNetwork.player.ID)
                        {
                            if (animator.GetBool("IsMineSelectedObject") == false)
                            {
                                animator.SetBool("IsMineSelectedObject", true);
                            }
                        }
                    }
                }
            }
        }


    }
}
