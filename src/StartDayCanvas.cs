using System.Linq;
using Localization;
using TMPro;
using UnityEngine;

/// <summary>
/// The morning newspaper: the ads of the day (employees for hire, auctions), the tips, the
/// articles and the tasks completed overnight, then the button that opens the shop.
/// </summary>
public class StartDayCanvas : MonoBehaviour
{
    [SerializeField] private MainGameDirector mainGameDirector;
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private Transform adsGroup;
    [SerializeField] private GameObject newspaperAdPrefab;
    [SerializeField] private TextMeshProUGUI articlesText;
    [SerializeField] private TextMeshProUGUI completedTasksText;

    /// <summary>
    /// Called by MGD_StartDay once the GamePhase is StartDay, so the save made here resumes on
    /// this newspaper.
    /// </summary>
    public void ReadyToShowNewspaper()
    {
        Game game = GameManager.Instance.Game;

        GameManager.Instance.SaveGame();

        titleText.text = TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("startDayTitle"), "day", game.Day.ToString());

        // Destroy is deferred to the end of the frame, so the old ads are still children while the
        // loop runs.
        foreach (Transform child in adsGroup)
        {
            Destroy(child.gameObject);
        }

        foreach (Employee employee in game.EmployeesForNewspaper)
        {
            Instantiate(newspaperAdPrefab, adsGroup).GetComponent<NewspaperAd>().Initialize(employee, null);
        }

        foreach (AuctionEvent auctionEvent in game.AuctionsForNewspaper)
        {
            Instantiate(newspaperAdPrefab, adsGroup).GetComponent<NewspaperAd>().Initialize(null, auctionEvent);
        }

        articlesText.text = string.Join("\n\n",
            game.DailyTipsForNewspaper.Select(x => TextService.GetLabelAndValue(x.Title, x.Description, true, false))
                .Concat(game.ArticlesForNewspaper.Select(x => TextService.GetLabelAndValue(x.Title, x.Description, true, false))));

        completedTasksText.text = string.Join("\n", game.CompletedTasks.Select(x =>
            LocalizationManager.Instance.GetTextByKey("startDayCompletedTask" + TextService.Capitalize(x.Type.ToString().ToLower()))));
    }

    public void OpenShopButton()
    {
        mainGameDirector.GoToMainGame();
    }
}
