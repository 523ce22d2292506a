/*
 * On entering the idle animator state, this fetches the selector state machine and gives the
 * selector its idle material.
 */
using UnityEngine;

public class SelectorBehaviourIdle : StateMachineBehaviour {

    SelectorStateMachine stateMachine;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        stateMachine = animator.gameObject.GetComponent<SelectorStateMachine>();
        
        animator.gameObject.GetComponent<Renderer>().material = stateMachine.selectorIdle;
        
    }
    
}
