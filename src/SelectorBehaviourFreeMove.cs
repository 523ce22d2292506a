/*
 * Handles the selector's free-move animator state. On entry, the owning client takes the object
 * under the state machine's last hit and saves its kinematic flag. It then sends
 * AdjustFreeMoveMode true with the object's view ID to all clients. On each update the owner keeps
 * the body kinematic and fully frozen, unless ButtonSel2LeftDown broadcasts the Kick state. On
 * exit the owner restores the saved flag, clears the constraints and sends AdjustFreeMoveMode
 * false.
 */
using UnityEngine;

public class SelectorBehaviourFreeMove : StateMachineBehaviour {

    SelectorStateMachine stateMachine;

    GameObject _movingObject;

    /// <summary>
    /// This is the body's kinematic flag as it was on entry, and it is put back on exit.
    /// </summary>
    bool _movingObjectIsKinematic;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        stateMachine = animator.gameObject.GetComponent<SelectorStateMachine>();
        // Sent by the owner to all clients, this one included. The material change below is local.
        if (stateMachine.photonView.isMine)
            stateMachine.photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.FreeMove);
        animator.gameObject.GetComponent<Renderer>().material = stateMachine.selectorFreeMove;

        if (stateMachine.photonView.isMine)
        {
            _movingObject = stateMachine.hit.transform.gameObject;
            _movingObjectIsKinematic = _movingObject.GetComponent<Rigidbody>().isKinematic;
            // The view ID lets every client locate the same networked object.
            stateMachine.photonView.RPC("AdjustFreeMoveMode", PhotonTargets.All, true, PhotonView.Get(_movingObject).viewID);
        }

        
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateMachine.photonView.isMine)
        {
            if (stateMachine.SelectorController.ButtonSel2LeftDown() == true)
            {
                // On this frame the freeze below is not applied again.
                stateMachine.photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.Kick);
            }
            else
            {
                _movingObject.GetComponent<Rigidbody>().isKinematic = true;
                _movingObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateMachine.photonView.isMine)
        {
            _movingObject.GetComponent<Rigidbody>().isKinematic = _movingObjectIsKinematic;
            // The constraints are set to None rather than restored to what they were before entry.
            _movingObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            stateMachine.photonView.RPC("AdjustFreeMoveMode", PhotonTargets.All, false, PhotonView.Get(_movingObject).viewID);
        }
    }
}
