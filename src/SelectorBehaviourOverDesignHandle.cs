using UnityEngine;

public class SelectorBehaviourOverDesignHandle : StateMachineBehaviour {

    SelectorStateMachine stateMachine;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only swaps the pointer material on entering.
        stateMachine = animator.gameObject.GetComponent<SelectorStateMachine>();
        animator.gameObject.GetComponent<Renderer>().material = stateMachine.selectorOverDesignHandle;
        
    }

}
