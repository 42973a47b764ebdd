/*
 * When the animator leaves this state, switches the Animator off and detaches its controller.
 */
using UnityEngine;

public class AnimatorDisabler : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.enabled = false;
        animator.runtimeAnimatorController = null;
    }
}
