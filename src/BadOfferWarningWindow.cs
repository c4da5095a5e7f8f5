/*
 * Warns the player about an offer before it is sent, with the text built by
 * BadOfferCheckDescription. The OK button calls the private OfferButton by name; it forwards the
 * deal to MainGameCanvas with false and closes the window, while Cancel only closes it.
 */
using Localization;
using UnityEngine;

public class BadOfferWarningWindow : MonoBehaviour
{
    private MainGameCanvas caller;
    private long offer;

    public void Initialize(MainGameCanvas caller, long offer)
    {
        this.caller = caller;
        this.offer = offer;

        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.ColoredText(TextService.RED_TEXT_COLOR,
                LocalizationManager.Instance.GetTextByKey("warning")),
            TextService.BadOfferCheckDescription(this.offer), "OfferButton", false);

        SoundManager.Instance.PlayAlertSound();
    }

    private void OfferButton()
    {
        caller.DealButton(false);
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
