using UnityEngine;

public class MGD_StartDay : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Records the phase before updating the UI so a reload resumes at the day start.
        GameManager.Instance.Game.GamePhase = GamePhase.StartDay;
        animator.gameObject.GetComponent<MainGameDirector>().StartDayCanvas.ReadyToShowNewspaper();
    }
}
