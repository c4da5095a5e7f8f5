/*
 * Sequences the end-of-day screen through Animator triggers. ReadyToFinishEndDay completes the day
 * in GameManager and then fires "endGame" if the game now has an ending, otherwise "finishEndDay".
 * The private steps show the day summary, open the end game canvas, or ask the director to start
 * the next day.
 */
using UnityEngine;

public class EndDayCanvas : MonoBehaviour
{
    [SerializeField] private MainGameDirector mainGameDirector;
    [SerializeField] private TabletCanvas tabletCanvas;
    [SerializeField] private EndGameCanvas endGameCanvas;
    
    private void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    public void ReadyToEndDay()
    {
        StateChange("startEndDay");
    }

    public void ReadyToFinishEndDay()
    {
        GameManager.Instance.CompleteEndDay();
        
        // Checked after CompleteEndDay, so an ending set while completing the day is seen here.
        if(GameManager.Instance.Game.GameEnding != EndGameType.NONE)
        {
            StateChange("endGame");
        }
        else
        {
            StateChange("finishEndDay");
        }
    }

    private void ShowEndDay()
    {
        // While the director's IsGameLoaded flag is set, GameManager.ShowEndDay is skipped once
        // and the flag is cleared, so every later end of day calls it; the tablet's EndDay runs
        // either way.
        if(mainGameDirector.IsGameLoaded == false)
        {
            GameManager.Instance.ShowEndDay();
        }
        else
        {
            mainGameDirector.IsGameLoaded = false;
        }

        tabletCanvas.EndDay();
    }

    private void EndGame()
    {
        endGameCanvas.gameObject.SetActive(true);
        // With no ending set, only an error is logged, but the end game canvas has already been
        // activated.
        if (GameManager.Instance.Game.GameEnding != EndGameType.NONE)
        {
            endGameCanvas.Initialize(GameManager.Instance.Game.GameEnding);
        }
        else
        {
            Debug.LogError("Trying to start an EndGame with EndGameType.NONE");
        }
    }

    private void GoToNextDay()
    {
        mainGameDirector.GoToStartDay();
    }
}
