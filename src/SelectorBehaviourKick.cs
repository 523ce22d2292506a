/*
 * On the owning client, this pushes the object under the state machine's last hit along the
 * selector's forward direction. It applies one impulse per update during the first ten updates of
 * the kick state.
 */
using UnityEngine;

public class SelectorBehaviourKick : StateMachineBehaviour {

    SelectorStateMachine stateMachine;

    GameObject _movingObject;

    int kickFrames;

    float KickCoef = 20f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        stateMachine = animator.gameObject.GetComponent<SelectorStateMachine>();

        if (stateMachine.photonView.isMine)
        {
            _movingObject = stateMachine.hit.transform.gameObject;
        }

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateMachine.photonView.isMine && kickFrames < 10)
        {
            // With KickCoef at 20, ten updates add a total impulse of 200 along the selector's
            // forward axis.
            _movingObject.GetComponent<Rigidbody>().AddForce(stateMachine.transform.forward*KickCoef, ForceMode.Impulse);
            kickFrames++;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The counter is reset so the next kick gets its ten updates again.
        kickFrames = 0;
    }
}
