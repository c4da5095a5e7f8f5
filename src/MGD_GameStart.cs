/*
 * Entry state of the main-game animator. A fresh game (phase None) starts a new day and jumps
 * straight to the main game. A game already in a phase reloads that phase's screen through the
 * MainGameDirector on the animator's object.
 */
using UnityEngine;

public class MGD_GameStart : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (GameManager.Instance.Game.GamePhase == GamePhase.None)
        {
            GameManager.Instance.StartNewDay();

            animator.gameObject.GetComponent<MainGameDirector>().GoToMainGame();
        }
        else {
            // A phase not matched here does nothing.
            if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
            {
                animator.gameObject.GetComponent<MainGameDirector>().LoadStartDay();
            }
            else if (GameManager.Instance.Game.GamePhase == GamePhase.MainGame)
            {
                animator.gameObject.GetComponent<MainGameDirector>().LoadMainGame();
            }
            else if (GameManager.Instance.Game.GamePhase == GamePhase.EndDay)
            {
                animator.gameObject.GetComponent<MainGameDirector>().LoadEndDay();
            }
        }
    }
}
