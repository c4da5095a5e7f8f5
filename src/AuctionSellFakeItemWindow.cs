/*
 * Tells the player that an item at a sell auction was fake, showing the reputation change in a
 * single-OK window with a failure sound. Pressing OK makes the calling AuctionSell seize the item
 * and exit, then closes the window.
 */
using Localization;
using UnityEngine;


public class AuctionSellFakeItemWindow : MonoBehaviour
{
    private AuctionSell caller;

    public void Initialize(AuctionSell caller, int reputationChange)
    {
        this.caller = caller;

        GetComponentInChildren<GenericWindow>().InitializeOkWindow(
            TextService.ColoredText(TextService.RED_TEXT_COLOR,
                LocalizationManager.Instance.GetTextByKey("fake").ToUpper()),
            TextService.GetAuctionSellFakeItemWindowDescription(reputationChange), "OkButton");

        SoundManager.Instance.PlayEndTradeFailureSound();
    }

    public void OkButton()
    {
        caller.SeizeAndExit();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
