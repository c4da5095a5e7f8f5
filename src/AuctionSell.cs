using TMPro;
using UnityEngine;

/// <summary>
/// Sell auction: one of the player's items goes to the rival bidders, who keep raising while the
/// next bid stays within the best buyer's ceiling. A fake is found out and seized at the end.
/// </summary>
public class AuctionSell : Auction
{
    /// <summary>
    /// Reputation lost when the auction house finds the item fake.
    /// </summary>
    private const int           FAKE_ITEM_REPUTATION_CHANGE = -10;

    [SerializeField]
    private ItemAsset           itemAsset;
    [SerializeField]
    private TextMeshProUGUI     itemDescriptionText;

    /// <summary>
    /// The auction is the best of the generated buyers, holding the player's item.
    /// </summary>
    public void Initialize(Customer auction)
    {
        this.auction = auction;
        InitializeCommonValues(this.auction.EstimatedPrice, this.auction.InventoryItem.Item.FinalPrice, true, this.auction.InventoryItem.Item.FinalRarity);

        itemAsset.Initialize(this.auction.InventoryItem.Item, true);

        // The player sells and does not bid; the rivals' first bid is armed straight away.
        bidButton.gameObject.SetActive(false);
        EvaluateNextBid();

        directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.SELL, nextBid);
        itemDescriptionText.text = this.auction.InventoryItem.GetDescription(ItemDescriptionType.COMPACT);
    }

    #region Override
    public override void EndAuction()
    {
        if (actionAlreadyCalled)
        {
            return;
        }
        actionAlreadyCalled = true;

        if (auction.InventoryItem.Item.Fake)
        {
            AllWindowsCanvas.Instance.ShowAuctionSellFakeItemWindow(this, FAKE_ITEM_REPUTATION_CHANGE);
            return;
        }

        AllWindowsCanvas.Instance.ShowEndAuctionWindow(this, currentBidder, currentBid.Value);

        // With no rival bid the item stays in the shop.
        if (currentBid.Value > 0)
        {
            GameManager.Instance.Game.Sell(auction.InventoryItem, currentBid.Value);
            GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.SELL);
            SoundManager.Instance.PlayAuctionWinSound();
        }
        else
        {
            SoundManager.Instance.PlayAuctionLoseSound();
        }
    }
    /// <summary>
    /// The seller has no bid to make.
    /// </summary>
    public override void BidButton()
    {
    }
    public override void LeaveAuctionButton()
    {
        PauseAuctionBeforeExit();
    }
    public override void ExitAuction()
    {
        FaderCanvas.Instance.Fade(this.gameObject);
    }
    /// <summary>
    /// Called by AuctionSellFakeItemWindow: the fake leaves the shop and the reputation drops.
    /// </summary>
    public void SeizeAndExit()
    {
        GameManager.Instance.Game.Shop.RemoveItem(auction.InventoryItem.Id);
        GameManager.Instance.Game.Player.ChangeReputation(FAKE_ITEM_REPUTATION_CHANGE);

        ExitAuction();
    }
    /// <summary>
    /// Called by the fader at the end of the fade started in ExitAuction.
    /// </summary>
    private void ExecuteAfterFade()
    {
        SoundManager.Instance.PlayAuctionExitSound();
        GetComponentInParent<AuctionCanvas>().ReadyToExit();
    }
    #endregion
}
