using UnityEngine;

/// <summary>
/// Sits on the object whose Animator runs the MGD_* states: the GoTo methods move the day cycle on
/// through Animator triggers, and the Load methods jump to the GamePhase of a loaded save.
/// </summary>
public class MainGameDirector : MonoBehaviour
{
    [SerializeField] private EndDayCanvas endDayCanvas;
    [SerializeField] private MainGameCanvas mainGameCanvas;
    [SerializeField] private StartDayCanvas startDayCanvas;

    private bool isGameLoaded;

    public EndDayCanvas EndDayCanvas { get => this.endDayCanvas; }
    public MainGameCanvas MainGameCanvas { get => this.mainGameCanvas; }
    public StartDayCanvas StartDayCanvas { get => this.startDayCanvas; }

    /// <summary>
    /// Set only by LoadEndDay, because that save was made after the rent was charged; EndDayCanvas
    /// reads and clears it.
    /// </summary>
    public bool IsGameLoaded { get => this.isGameLoaded; set => this.isGameLoaded = value; }

    private void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    public void GoToMainGame()
    {
        StateChange("mainGame");
    }

    /// <summary>
    /// The next day starts before MGD_StartDay shows its newspaper.
    /// </summary>
    public void GoToStartDay()
    {
        GameManager.Instance.StartNewDay();

        StateChange("startDay");
    }

    /// <summary>
    /// Called when the shop closes, after the last customer.
    /// </summary>
    public void GoToEndDay()
    {
        StateChange("endDay");
    }

    public void LoadStartDay()
    {
        StateChange("startDay");
    }

    public void LoadMainGame()
    {
        StateChange("mainGame");
    }

    public void LoadEndDay()
    {
        IsGameLoaded = true;

        StateChange("endDay");
    }
}
