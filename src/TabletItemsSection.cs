/*
 * Pages the shop inventory across a fixed set of InventoryItemAsset slots under
 * inventoryItemAssetList, and that list's child count is the page size. Initialize sets the mode
 * and shows page 1. ShowItems works out which page holds a given item, fills each slot from the
 * inventory or with null, sets the arrow and panel visibility, and then selects a slot through
 * ItemAssetButton. Selecting a slot calls ShowItemDetails, which sends the item to the inventory
 * info panel or the auction info panel according to auctionSellMode, so that flag must be set
 * before ShowItems runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class TabletItemsSection : MonoBehaviour
{
    [SerializeField] private GameObject backButton;
    [SerializeField] private GameObject inventoryItemAssetList;
    [SerializeField] private Button prevPageButton;
    [SerializeField] private Button nextPageButton;
    [SerializeField] private GameObject infoPanelInventory;
    [SerializeField] private GameObject infoPanelItemForAuction;
    [SerializeField] private GameObject noItemsTextBlock;

    /// <summary>
    /// One-based number of the page last shown; ArrowButton steps from it.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// When true, the section is used to pick an item to sell at auction: the back button is hidden
    /// and item details go to the auction info panel.
    /// </summary>
    private bool auctionSellMode;

    public void Initialize(bool selectItemForAuctionSellMode)
    {
        auctionSellMode = selectItemForAuctionSellMode;
        backButton.SetActive(!auctionSellMode);
        // Passing null starts on page 1 with the first slot selected.
        ShowItems(null);
    }

    public void ShowItems(string inventoryItemID)
    {
        // Example with a page size of 6: an item at inventory index 7 gives ceil((1+7)/6), which
        // is page 2.
        currentPage = inventoryItemID == null ? 1 : GetPageByInventoryItemID(inventoryItemID);

        int itemDisplayIndex = GetIndexOfFirstItemInPage(currentPage);
        // Offset of the requested item within its page; for example, index 7 minus the page's
        // first index 6 gives slot 1.
        int itemPositionInPage = inventoryItemID == null ? 0 : GetItemPositionInPage(inventoryItemID, itemDisplayIndex);

        foreach (InventoryItemAsset itemAsset in inventoryItemAssetList.transform.GetComponentsInChildren<InventoryItemAsset>())
        {
            // Slots past the last filled inventory entry are given null, so a partial last page
            // shows empty slots.
            if (itemDisplayIndex < GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots)
            {
                itemAsset.Initialize(GameManager.Instance.Game.Shop.Inventory[itemDisplayIndex], true);
                itemDisplayIndex++;
            }
            else
            {
                itemAsset.Initialize(null, true);
            }
        }
        
        prevPageButton.interactable = currentPage > 1;
        // Next is enabled only if the following page's first index still holds an item; with 6
        // slots, 12 items and page 2 shown, index 12 is not below 12, so the button is disabled.
        nextPageButton.interactable = GetIndexOfFirstItemInPage(currentPage + 1) < GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots;

        infoPanelInventory.SetActive(!GameManager.Instance.Game.Shop.IsInventoryEmpty && !auctionSellMode);
        infoPanelItemForAuction.SetActive(!GameManager.Instance.Game.Shop.IsInventoryEmpty && auctionSellMode);
        noItemsTextBlock.SetActive(GameManager.Instance.Game.Shop.IsInventoryEmpty);

        if (!GameManager.Instance.Game.Shop.IsInventoryEmpty)
        {
            // Clears the flag so the automatic selection makes no click sound; ItemAssetButton
            // sets it back to true afterwards.
            makeSound = false;
            ItemAssetButton(itemPositionInPage);
        }
        else
        {
            DeselectPreviousItem();
            noItemsTextBlock.GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetTextByKey("nothingToShow").ToUpper();
        }
    }

    private int GetPageByInventoryItemID(string inventoryItemID)
    {
        // IndexOf is zero-based, hence the +1 before dividing by the page size, and the float cast
        // lets CeilToInt round a partial page up.
        return Mathf.CeilToInt((1+GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID))) / (float) inventoryItemAssetList.transform.childCount);
    }

    private int GetItemPositionInPage(string inventoryItemID, int firstItemInPageIndex)
    {
        return GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID)) - firstItemInPageIndex;
    }

    private int GetIndexOfFirstItemInPage(int page)
    {
        // Page 1 starts at index 0, and page n starts n-1 full pages later.
        return (page - 1) * inventoryItemAssetList.transform.childCount;
    }

    /// <summary>
    /// One-shot mute for the next ItemAssetButton call; that call consumes it and resets it to
    /// true.
    /// </summary>
    private bool makeSound = true;
    /// <summary>
    /// position is a child index under inventoryItemAssetList, so it picks a slot on the current
    /// page, not an inventory index.
    /// </summary>
    public void ItemAssetButton(int position)
    {
        // Clears any earlier highlight first, so only one slot is marked as selected.
        DeselectPreviousItem();

        InventoryItemAsset itemAsset = inventoryItemAssetList.transform.GetChild(position).GetComponent<InventoryItemAsset>();
        itemAsset.SetSelection(true);
        ShowItemDetails(itemAsset.InventoryItemID);
        
        if (makeSound) SoundManager.Instance.PlayTabletButtonSound();
        else makeSound = true;
    }
    
    private void DeselectPreviousItem()
    {
        foreach (InventoryItemAsset itemAsset in inventoryItemAssetList.transform.GetComponentsInChildren<InventoryItemAsset>())
        { 
            if (itemAsset.IsSelected) itemAsset.SetSelection(false);
        }
    }
    public void ShowItemDetails(string inventoryItemID)
    {
        // GetComponentInChildren returns the first matching panel found under this section.
        if (!auctionSellMode) GetComponentInChildren<InfoPanelInventory>().Initialize(inventoryItemID);
        else GetComponentInChildren<InfoPanelItemForAuction>().Initialize(inventoryItemID);
    }

    public void ArrowButton(bool nextPage)
    {
        // Jumps to the first item of the adjacent page and lets ShowItems work out the page again
        // from that item's Id, which also selects that item as slot 0.
        ShowItems(GameManager.Instance.Game.Shop.Inventory[GetIndexOfFirstItemInPage(nextPage ? currentPage + 1 : currentPage - 1)].Id);
        SoundManager.Instance.PlayLeftRightArrowButtonSound();
    }

    public void InfoButton()
    {
        // The info text depends on the mode: the auction-sell description with the minimum rarity
        // for selling, or the inventory slot help.
        if (auctionSellMode)
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("chooseAnItem"))
                , TextService.GetAuctionDescription(AuctionType.SELL, 0, AuctionTypeMethods.GetMinimumItemRarity(AuctionType.SELL)));
        }
        else
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(
                TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("inventorySlots"))
                , TextService.InventorySectionInfoButton());
        }
     }
    
}
