/*
 * Reports an accepted customer offer in a single-OK window titled by customer type. OK, or the
 * key-close path, tells MainGameCanvas to get ready for the next customer and closes the window.
 */
using UnityEngine;

public class EndTradeWindow : MonoBehaviour
{
    private MainGameCanvas mainGameCanvas;

    public void Initialize(MainGameCanvas caller, Customer customer, long offer)
    {
        mainGameCanvas = caller;

        GetComponentInChildren<GenericWindow>().InitializeOkWindow(
            TextService.GetEndTradeWindowTitle(customer.Type),
            TextService.AcceptedOffer(customer, offer), "EndTradeWindowButton");
    }

    public void EndTradeWindowButton()
    {
        mainGameCanvas.ReadyToNextCustomer(false);
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }

    private void CloseByKey()
    {
        EndTradeWindowButton();
    }
}
