/*
 * Shows a newspaper auction ad in the shared OK/Cancel window and sends the player into the
 * matching auction flow when they join. Initialize must run first: it stores the ad and the event,
 * picks the sprite and builds the window text. The join button is enabled only when both the
 * inventory check and the fame check pass. JoinAuctionButton uses up the ad article, then either
 * starts a fade for BUY and STORAGE auctions or closes the window and opens item choice on the
 * tablet for SELL. ExecuteAfterFade does the BUY and STORAGE follow-up on the auction canvas.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class AuctionAdWindow : MonoBehaviour
{
    [SerializeField] private Image auctionImage;
    [SerializeField] private Sprite auctionBuySprite;
    [SerializeField] private Sprite auctionStorageSprite;
    [SerializeField] private Sprite auctionSellSprite;

    private NewspaperAd newspaperAd;
    private AuctionEvent auctionEvent;
    
    private bool goPremium;

    public void Initialize(NewspaperAd caller, AuctionEvent auctionEvent)
    {
        newspaperAd = caller;
        this.auctionEvent = auctionEvent;
        
        goPremium = false;

        SetAuctionImage(this.auctionEvent.AuctionType);

        // The fame check result, the required fame level and the minimum item rarity all go into
        // the description, so the text can explain a blocked join. The OK button calls
        // JoinAuctionButton by name, shows the localized join label, and is interactable only when
        // IsAuctionJoinable is true.
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.GetAuctionAdTitle(this.auctionEvent.AuctionType),
            TextService.GetAuctionAdDescription(this.auctionEvent, IsFameLevelEnoughForAuction(this.auctionEvent.AuctionType),
                AuctionTypeMethods.GetFameLevelNeededByAuctionType(this.auctionEvent.AuctionType),
                AuctionTypeMethods.GetMinimumItemRarity(this.auctionEvent.AuctionType)),
            "JoinAuctionButton", true, IsAuctionJoinable(this.auctionEvent.AuctionType),
            LocalizationManager.Instance.GetTextByKey("join"));
    }

    public void JoinAuctionButton()
    {
        // The article is marked as used before the branch, so it is used up on the SELL path too,
        // which leaves this window at once.
        newspaperAd.ArticleUsed();
        
        switch (auctionEvent.AuctionType)
        {
            case AuctionType.BUY:
            case AuctionType.STORAGE:
                FaderCanvas.Instance.Fade(gameObject);
                break;
            case AuctionType.SELL:
                GetComponentInParent<AllWindowsCanvas>().CloseButton();
                FindObjectOfType<TabletCanvas>().ChooseItemForAuction();
                break;
            default:
                // Any auction type other than the three handled is treated as a programming error:
                // it is logged, then thrown.
                Debug.LogError("AuctionType non previsto - " + auctionEvent.AuctionType);
                throw new UnityException();
        }
    }

    private void ExecuteAfterFade()
    {
        // Only BUY and STORAGE are valid here. SELL does not fade in JoinAuctionButton, so
        // reaching this switch with SELL lands in the error branch.
        switch (auctionEvent.AuctionType)
        {
            case AuctionType.BUY:
                FindObjectOfType<AuctionCanvas>().InitializeAuctionBuySelection(auctionEvent.ItemsNumber);
                break;
            case AuctionType.STORAGE:
                FindObjectOfType<AuctionCanvas>().ReadyToStorageAuction(auctionEvent.ItemsNumber);
                break;
            default:
                Debug.LogError("AuctionType di acquisto non previsto - " + auctionEvent.AuctionType);
                throw new UnityException();
        }

        // The window closes only after the auction canvas has been prepared with the ad's item
        // count.
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }

    private void SetAuctionImage(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY:
                auctionImage.sprite = auctionBuySprite;
                break;
            case AuctionType.STORAGE:
                auctionImage.sprite = auctionStorageSprite;
                break;
            case AuctionType.SELL:
                auctionImage.sprite = auctionSellSprite;
                break;
            default:
                // Unlike the other switches, an unknown type only logs here and leaves the
                // previous sprite in place.
                Debug.LogError("AuctionType non previsto");
                break;
        }
    }

    private bool IsAuctionJoinable(AuctionType auctionType)
    {
        // Both checks must pass. For example, a SELL ad with a non-empty inventory but too little
        // fame is not joinable.
        return IsInventorySpaceEnoughForAuction(auctionType) && IsFameLevelEnoughForAuction(auctionType);
    }

    /// <summary>
    /// Each type needs different room. BUY needs the inventory not to be full, and SELL needs at
    /// least one item to sell. STORAGE needs a free slot for every item in the lot, so a lot of 3
    /// items passes with 3 free slots and fails with 2.
    /// </summary>
    private bool IsInventorySpaceEnoughForAuction(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY:
                return !GameManager.Instance.Game.Shop.IsInventoryFull;
            case AuctionType.STORAGE:
                return GameManager.Instance.Game.Shop.NumberOfFreeInventorySlots >=
                       auctionEvent.ItemsNumber;
            case AuctionType.SELL:
                return !GameManager.Instance.Game.Shop.IsInventoryEmpty;
            default:
                Debug.LogError("AuctionType " + auctionType + " non gestito");
                return false;
        }
    }

    private bool IsFameLevelEnoughForAuction(AuctionType auctionType)
    {
        return AuctionTypeMethods.IsFameLevelEnoughForAuction(auctionType, GameManager.Instance.Game.FameLevel);
    }
}
