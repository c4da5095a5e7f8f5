using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ad of the morning newspaper, for an employee to hire or for an auction; a click opens its
/// window, which calls ArticleUsed once the ad is taken up.
/// </summary>
public class NewspaperAd : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private Button adButton;

    private Employee employee;
    private AuctionEvent auctionEvent;

    /// <summary>
    /// Exactly one of the two is given.
    /// </summary>
    public void Initialize(Employee employee, AuctionEvent auctionEvent)
    {
        this.employee = employee;
        this.auctionEvent = auctionEvent;

        titleText.text = employee != null
            ? TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("startDayAdTitleEmployee"),
                "emp", TextService.Capitalize(EmployeeTypeMethods.GetName(employee.Type)))
            : TextService.GetAuctionAdTitle(auctionEvent.AuctionType);
    }

    /// <summary>
    /// The ad's OnClick; a used ad does nothing, as a disabled button in Unity.
    /// </summary>
    public void AdButton()
    {
        if (!adButton.interactable)
        {
            return;
        }

        if (employee != null)
        {
            AllWindowsCanvas.Instance.ShowHireEmployeeAdWindow(this, employee);
        }
        else
        {
            AllWindowsCanvas.Instance.ShowAuctionAdWindow(this, auctionEvent);
        }
    }

    /// <summary>
    /// An ad is taken up once: its button stays disabled for the rest of the morning.
    /// </summary>
    public void ArticleUsed()
    {
        adButton.interactable = false;
    }
}
