/*
 * Sets up and handles the end game screen. Initialize uses the EndGameType to choose the music,
 * background, description and which button blocks and avatar layers are shown. The one-more-day
 * button switches GameManager to infinite mode, clears the ending, restores the district music and
 * fades. After the fade, ExecuteAfterFade hides this canvas and calls
 * EndDayCanvas.ReadyToFinishEndDay again; with the ending cleared, that call takes the next-day
 * branch instead of the end game one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndGameCanvas : MonoBehaviour
{
    [SerializeField] private Image backgroundImage;
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] private GameObject endGameButtonsBlock;
    [SerializeField] private GameObject justOneMoreDayButton;
    [SerializeField] private GameObject endDemoButtonsBlock;
    [SerializeField] private GameObject avatar;
    [SerializeField] private GameObject avatarDirt;
    [SerializeField] private EndDayCanvas endDayCanvas;
    
    public void Initialize(EndGameType endGameType)
    {
        // NONE only logs an error and leaves the canvas as it was.
        if (endGameType == EndGameType.NONE)
        {
            Debug.LogError("Initializing EndGameCanvas with EndGameType NONE!");
            return;
        }

        this.SetEndGameMusic(endGameType);

        backgroundImage.sprite = AssetBundleManager.Instance.GetEndGameBackgroundImage(endGameType);
        // The description text also receives the number chosen for this ending by
        // GetEndGameValueParameter.
        description.text = TextService.GetEndGameDescription(endGameType, GetEndGameValueParameter(endGameType));
        // DEMO shows only the demo button block and hides the avatar; every other type shows the
        // regular end game buttons.
        endGameButtonsBlock.SetActive(endGameType != EndGameType.DEMO);
        // Offered only for the three WIN types, so LOSE_CASH and DEMO cannot continue.
        justOneMoreDayButton.SetActive(endGameType == EndGameType.WIN_CASH || endGameType == EndGameType.WIN_DAYS || endGameType == EndGameType.WIN_LEVEL);
        endDemoButtonsBlock.SetActive(endGameType == EndGameType.DEMO);

        this.avatar.GetComponent<Image>().sprite = AssetBundleManager.Instance.GetAvatarFullImage(GameManager.Instance.Game.Player.AvatarId);
        this.avatar.SetActive(endGameType != EndGameType.DEMO);
        
        // The dirt overlay always gets the BAD condition sprite, but it is visible only for
        // LOSE_CASH.
        this.avatarDirt.GetComponent<Image>().sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemConditionMethods.GetLayerSpriteName(ItemCondition.BAD));
        this.avatarDirt.SetActive(endGameType == EndGameType.LOSE_CASH);
        
    }

    /// <summary>
    /// DEMO uses the win music; a type with no case here is only logged and leaves the current
    /// music playing.
    /// </summary>
    private void SetEndGameMusic(EndGameType endGameType)
    {
        switch (endGameType)
        {
            case EndGameType.WIN_CASH:
            case EndGameType.WIN_LEVEL:
            case EndGameType.WIN_DAYS:
            case EndGameType.DEMO:
                MusicManager.Instance.GameWon();
                break;
            case EndGameType.LOSE_CASH:
                MusicManager.Instance.GameLost();
                break;

            default:
                Debug.Log($"No music defined for EndGameType - {endGameType.ToString()}");
                break;
        }     
    }

    /// <summary>
    /// Only WIN_CASH and WIN_DAYS return a non-zero constant; every other type, including DEMO and
    /// LOSE_CASH, returns 0.
    /// </summary>
    private long GetEndGameValueParameter(EndGameType endGameType)
    {
        switch (endGameType)
        {
            case EndGameType.WIN_CASH:
                return 5000000000L;
            case EndGameType.WIN_DAYS:
                return 5040L;
            case EndGameType.WIN_LEVEL:
            case EndGameType.LOSE_CASH:
            case EndGameType.DEMO:
            default:
                return 0;
        }
    }

    public void JustOneMoreDayButton()
    {
        GameManager.Instance.StartInfiniteMode();
        // The ending is cleared before the fade, so the ReadyToFinishEndDay call that follows it
        // takes the finishEndDay branch.
        GameManager.Instance.Game.SetGameEnding(EndGameType.NONE);
        MusicManager.Instance.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
        FaderCanvas.Instance.Fade(this.gameObject);
    }

    /// <summary>
    /// Reached by name through FaderCanvas's broadcast once the fade is ready.
    /// </summary>
    private void ExecuteAfterFade()
    {
        gameObject.SetActive(false);
        endDayCanvas.ReadyToFinishEndDay();
    }

    public void NewGameButton()
    {
        LevelManager.Instance.StartGame();
    }

    public void MainMenuButton()
    {
        LevelManager.Instance.LoadMainMenu();
    }

    public void GoToSteamButton()
    {
        Application.OpenURL(GlobalConstants.StoreURL);
    }
}
