using UnityEngine;

public class MGD_MainGame : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Records the phase before updating the UI so a reload resumes in trading.
        GameManager.Instance.Game.GamePhase = GamePhase.MainGame;
        animator.gameObject.GetComponent<MainGameDirector>().MainGameCanvas.ReadyToOpenShop();
    }
}
