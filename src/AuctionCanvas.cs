/*
 * Drives the auction screens by setting Animator triggers and handing control to the
 * buy-selection, buy, storage and sell controllers. Each entry point follows the same order: hide
 * the tablet image on the table, switch the animator state, tell the music manager an auction
 * started, then initialize the matching controller. ReadyToExit reverses this by showing the
 * tablet image again, closing an open tablet, triggering "exit" and restoring the district music.
 * BackToAuctionBuySelection returns from a single buy by repopulating the selection scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuctionCanvas : MonoBehaviour
{
    [SerializeField] private TabletCanvas tabletCanvas;
    [SerializeField] private AuctionBuySelection auctionBuySelection;
    [SerializeField] private AuctionBuy auctionBuy;
    [SerializeField] private AuctionStorage storageAuction;
    [SerializeField] private AuctionSell auctionSell;        
        
    /// <summary>
    /// Sets a trigger on this object's Animator; the string must match a trigger parameter in its
    /// controller for the transition to fire.
    /// </summary>
    private void StateChange(string newState)
    {
        GetComponent<Animator>().SetTrigger(newState);
    }

    public void InitializeAuctionBuySelection(int itemsNumber)
    {
        // Hidden before the auction state starts; ReadyToExit is what makes it visible again.
        SetTabletOnTheTableVisibility(false);

        StateChange("auctionBuySelection");

        MusicManager.Instance.AuctionHasStarted();
        
        auctionBuySelection.Initialize(itemsNumber);
    }

    public void ReadyToStartAuctionBuy(Customer auction)
    {
        StateChange("startAuctionBuy");
        
        auctionBuy.Initialize(auction);
    }

    public void BackToAuctionBuySelection()
    {
        StateChange("endAuctionBuy");
        
        // The tablet may have been opened during the buy, so it is closed before the selection
        // scene is repopulated.
        CloseTabletIfOpened();
        
        auctionBuySelection.PopulateScene();
        
        SoundManager.Instance.PlayAuctionExitSound();
    }

    public void ReadyToStorageAuction(int itemsNumber)
    {
        SetTabletOnTheTableVisibility(false);

        StateChange("storageAuction");
        
        MusicManager.Instance.AuctionHasStarted();
        
        storageAuction.Initialize(itemsNumber);
    }
    public void ReadyToStartAuctionSell(Customer auction)
    {
        SetTabletOnTheTableVisibility(false);

        StateChange("auctionSell");
        
        MusicManager.Instance.AuctionHasStarted();
        
        auctionSell.Initialize(auction);
    }

    public void ReadyToExit()
    {
        SetTabletOnTheTableVisibility(true);
        CloseTabletIfOpened();
        
        StateChange("exit");
        
        // Music goes back to the theme of the current shop's district, read through GameManager.
        MusicManager.Instance.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
    }

    public void ScanButton(InventoryItem inventoryItem, ItemDescriptionType itemDescriptionType)
    {
        // The three boolean options of TabletCanvas.ScanItem are always false here; only the item
        // and description type vary.
        tabletCanvas.ScanItem(inventoryItem, false, false, itemDescriptionType, false);
    }

    private void SetTabletOnTheTableVisibility(bool isVisible)
    {
        // Relies on the tablet canvas hierarchy: its second child (index 1) must carry an Image,
        // so reordering those children toggles a different object or fails to find the Image.
        tabletCanvas.transform.GetChild(1).GetComponent<Image>().enabled = isVisible;
    }

    private void CloseTabletIfOpened()
    {
        if(tabletCanvas.isTabletOpened)
        {
            tabletCanvas.CloseTablet();
        }
    }
}
