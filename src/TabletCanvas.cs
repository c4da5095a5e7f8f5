using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tablet: its Animator moves between the sections by trigger, and each section is initialized
/// as it is entered. Child 1 is the tablet lying on the table, which AuctionCanvas hides. At the
/// end of the day the tablet opens on the statistics, and closing it finishes the day.
/// </summary>
public class TabletCanvas : MonoBehaviour
{
    [SerializeField] private TabletSectionSelection sectionSelection;
    [SerializeField] private Image tabletOnTheTable;
    [SerializeField] private TabletPlayerSection playerSection;
    [SerializeField] private TabletEmployeesSection employeesSection;
    [SerializeField] private TabletItemsSection itemsSection;
    [SerializeField] private TabletShopSection shopSection;
    [SerializeField] private TabletStatisticsSection statisticsSection;
    [SerializeField] private TabletWorldSection worldSection;
    [SerializeField] private TabletScanItem scanItem;
    [SerializeField] private TabletScanCustomer scanCustomer;

    public bool isTabletOpened;

    private string currentState;
    private bool isEndDay;

    private void Update()
    {
        if (ControlsService.GetTabletKeyPressed() && !AllWindowsCanvas.Instance.IsWindowOpen)
        {
            if (isTabletOpened)
            {
                CloseTablet();
            }
            else
            {
                OpenTablet();
            }
        }
    }

    /// <summary>
    /// The tablet on the table is clicked (or Tab pressed): it opens on the section selection.
    /// </summary>
    public void OpenTablet()
    {
        Open();
        StateChange("goHome");
    }

    private void Open()
    {
        isTabletOpened = true;
        StateChange("open");
    }

    public void CloseTablet()
    {
        isTabletOpened = false;
        StateChange("close");
        SoundManager.Instance.PlayTabletBackButtonSound();

        if (isEndDay)
        {
            isEndDay = false;
            FindObjectOfType<EndDayCanvas>().ReadyToFinishEndDay();
        }
    }

    /// <summary>
    /// The back button of a section: a scan opened from the inventory goes back to the items, any
    /// other section to the section selection.
    /// </summary>
    public void BackButton()
    {
        StateChange(currentState == "goScanItem" ? "goItems" : "goHome");
        SoundManager.Instance.PlayTabletBackButtonSound();
    }

    public void StateChange(string trigger)
    {
        currentState = trigger;
        GetComponent<Animator>().SetTrigger(trigger);

        switch (trigger)
        {
            case "goHome":
                sectionSelection.Initialize();
                break;
            case "goPlayer":
                playerSection.Initialize();
                break;
            case "goEmployees":
                employeesSection.Initialize();
                break;
            case "goShop":
                shopSection.Initialize();
                break;
            case "goStatistics":
                statisticsSection.Initialize();
                break;
            case "goWorld":
                worldSection.Initialize();
                break;
        }
    }

    #region Items and scans

    public void InitializeItemsSection()
    {
        itemsSection.Initialize(false);
        StateChange("goItems");
    }

    /// <summary>
    /// A sell auction was joined: the tablet opens on the items to pick the one to sell.
    /// </summary>
    public void ChooseItemForAuction()
    {
        Open();
        itemsSection.Initialize(true);
        StateChange("goItems");
    }

    public void InitializeScanItemFromInventory(InventoryItem inventoryItem)
    {
        ScanItem(inventoryItem, false, false, ItemDescriptionType.FULL, false);
    }

    public void ScanItem(InventoryItem inventoryItem, bool isDirectScan, bool showQuickEstimate, ItemDescriptionType itemDescriptionType, bool isAPawn)
    {
        Open();
        scanItem.Initialize(inventoryItem, isDirectScan, showQuickEstimate, itemDescriptionType, isAPawn);
        StateChange("goScanItem");
    }

    public void ScanCustomer(Customer customer)
    {
        Open();
        scanCustomer.Initialize(customer);
        StateChange("goScanCustomer");
    }

    /// <summary>
    /// After a lock, a task or a trash: the counters and the item list are drawn again, keeping the
    /// selected item when it is still in the shop.
    /// </summary>
    public void InventoryChanged()
    {
        sectionSelection.Initialize();
        InventoryItemAsset selected = itemsSection.GetComponentsInChildren<InventoryItemAsset>().FirstOrDefault(x => x.IsSelected);
        itemsSection.ShowItems(selected != null && GameManager.Instance.Game.Shop.HasInventoryItem(selected.InventoryItemID) ? selected.InventoryItemID : null);
    }

    /// <summary>
    /// Items can be thrown away only in the morning, and not while a task (a pawn included) holds
    /// them.
    /// </summary>
    public bool IsItemTrashable(InventoryItem inventoryItem)
    {
        return GameManager.Instance.Game.GamePhase == GamePhase.StartDay && !inventoryItem.HasTask;
    }

    #endregion

    public void ShopUpgraded()
    {
        sectionSelection.Initialize();
    }

    /// <summary>
    /// The evening statistics; TabletStatisticsSection hides its back button at EndDay, so the day
    /// ends when the tablet is closed.
    /// </summary>
    public void EndDay()
    {
        isEndDay = true;
        Open();
        StateChange("goStatistics");
    }
}
