using UnityEngine;

public class SelectorBehaviourOverUI : StateMachineBehaviour {

    SelectorStateMachine stateMachine;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        stateMachine = animator.gameObject.GetComponent<SelectorStateMachine>();
        // Hides the pointer over UI. OnStateExit shows it again whichever transition leaves this
        // state.
        animator.gameObject.GetComponent<Renderer>().enabled = false;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<Renderer>().enabled = true;
    }
}
