using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Storage auction: a lot of several items, unseen, bid for together; the winner gets them all.
/// </summary>
public class AuctionStorage : Auction
{
    [SerializeField]
    private TextMeshProUGUI     lotDescriptionText;

    private List<Customer>      lot;

    public void Initialize(int itemsNumber)
    {
        Game game = GameManager.Instance.Game;

        lot = CustomerGeneratorService.GenerateAuctionSellerCustomers(itemsNumber, AuctionType.STORAGE, game.FameLevel, game.Difficulty, game.Shop, game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), game.GetActiveEncounterEffectItemPriceModifier());

        // The lot is priced as the sum of its items: the estimates set the rivals' ceiling and the
        // final prices the starting bid.
        InitializeCommonValues(lot.Sum(x => x.EstimatedPrice), lot.Sum(x => x.InventoryItem.Item.FinalPrice), false);

        bidButton.interactable = game.Cash >= nextBid;

        directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.STORAGE, nextBid);
        lotDescriptionText.text = TextService.GetAuctionDescription(AuctionType.STORAGE, itemsNumber, AuctionTypeMethods.GetMinimumItemRarity(AuctionType.STORAGE));
    }

    #region Override
    public override void EndAuction()
    {
        if (actionAlreadyCalled)
        {
            return;
        }
        actionAlreadyCalled = true;

        PerformCommonEndOfAuctionBuyOperations();

        if (isPgWinning)
        {
            // The price is split evenly over the items, the first one taking the remainder, so
            // the items' prices add up to the price paid.
            long share = currentBid.Value / lot.Count;
            for (int i = 0; i < lot.Count; i++)
            {
                GameManager.Instance.Game.Buy(lot[i].InventoryItem, i == 0 ? currentBid.Value - share * (lot.Count - 1) : share);
            }
            GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.STORAGE);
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
        FaderCanvas.Instance.Fade(this.gameObject);
    }
    /// <summary>
    /// Called by the fader at the end of the fade started in ExitAuction: a storage auction has
    /// no selection screen to go back to.
    /// </summary>
    private void ExecuteAfterFade()
    {
        SoundManager.Instance.PlayAuctionExitSound();
        GetComponentInParent<AuctionCanvas>().ReadyToExit();
    }
    #endregion
}
