/*
 * Covers two endings of an auction screen: a sold notice once the auction has ended, or an exit
 * confirmation while it is still running. The isAuctionEnded flag stored in Initialize also
 * decides how a key press closes the window.
 */
using Localization;
using UnityEngine;

public class EndAuctionWindow : MonoBehaviour
{
    private Auction caller;
    private bool isAuctionEnded;

    /// <summary>
    /// winnerName and pricePaid are read only when isAuctionEnded is true; in the exit confirmation
    /// their defaults are not used.
    /// </summary>
    public void Initialize(Auction caller, bool isAuctionEnded, string winnerName = "", long pricePaid = 0)
    {
        this.caller = caller;
        this.isAuctionEnded = isAuctionEnded;

        if (isAuctionEnded)
        {
            GetComponentInChildren<GenericWindow>().InitializeOkWindow(
                LocalizationManager.Instance.GetTextByKey("sold").ToUpper(),
                TextService.AuctionEndedDescription(winnerName, pricePaid),
                "EndAuctionWindowButton", false);
        }
        else
        {
            GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(TextService.Warning(),
                LocalizationManager.Instance.GetTextByKey("auctionSureToExitDescription"), "EndAuctionWindowButton", false);
        }
    }

    /// <summary>
    /// The OK button reaches this method in both modes, so confirming always exits the auction.
    /// </summary>
    public void EndAuctionWindowButton()
    {
        caller.ExitAuction();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }

    // Métodos á parte de fechamento da janela pela tecla Esc
    private void CloseButton()
    {
        caller.ReturnToAuction();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }

    public void CloseByKey()
    {
        // For an ended auction, closing by key acts like OK and exits. For a running auction it
        // goes back to the auction instead of leaving.
        if (isAuctionEnded)
        {
            EndAuctionWindowButton();
        }
        else
        {
            CloseButton();
        }
    }
}
