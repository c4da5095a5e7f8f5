/*
 * The player's buy auction. Initialize stores the customer, runs the shared setup as a buy auction
 * and shows the item, enabling the bid button only if cash covers the starting bid. At the end the
 * player buys the item at the last bid only if the player holds it. Leaving first pauses the
 * auction and asks for confirmation, and ExitAuction fades back to the selection screen.
 */
using UnityEngine;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.UI;

public class AuctionBuy : Auction
{
    [SerializeField]
    private ItemAsset           itemAsset;
    [SerializeField]
    private TextMeshProUGUI     itemDescriptionText;
 
    public void Initialize(Customer auction)
    {

        this.auction = auction;
        // The customer is assigned before the shared setup, which may read it. maxBid comes from
        // the estimate and the starting bid from the item's final price.
        InitializeCommonValues(this.auction.EstimatedPrice, this.auction.InventoryItem.Item.FinalPrice, false);

        itemAsset.Initialize(this.auction.InventoryItem.Item, true);

        bidButton.interactable = GameManager.Instance.Game.Cash >= nextBid;

        directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.BUY, nextBid);
        itemDescriptionText.text = this.auction.InventoryItem.GetDescription(ItemDescriptionType.COMPACT);
    }

    #region Override
    public override void EndAuction()
    {
        if (actionAlreadyCalled)
        {
            return;
        }
        // The flag blocks a second end or a late bid in this auction.
        actionAlreadyCalled = true;

        PerformCommonEndOfAuctionBuyOperations();

        if (isPgWinning)
        {
            // Only the player's winning bid is charged; a rival win only shows the end window.
            GameManager.Instance.Game.Buy(auction.InventoryItem, currentBid.Value);
            GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.BUY);
        }
    }
    public override void BidButton()
    {
        StandardBidButton();
    }
    public override void LeaveAuctionButton()
    {
        PauseAuctionBeforeExit();
    }
    public override void ExitAuction()
    {
        // Alla fine del fade, ExecuteAfterFade torna ad AuctionBuySelection
        FaderCanvas.Instance.Fade(this.gameObject);
    }
    private void ExecuteAfterFade()
    {
        GetComponentInParent<AuctionCanvas>().BackToAuctionBuySelection();
    }

    public void ScanButton()
    {
        GetComponentInParent<AuctionCanvas>().ScanButton(auction.InventoryItem, ItemDescriptionType.COMPACT);
    }
    #endregion
}
