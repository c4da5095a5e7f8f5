/*
 * Shows a scanned inventory item: its name copied into every text under backgroundBlock, its
 * asset, its description, and the expert estimate, fake and pawn stamps. Initialize stores the
 * item and the pawn flag, then ShowItemInfo draws the parts that depend on the item's state.
 * QuickEstimateButton calls ShowItemInfo again after an estimate attempt so the stamps,
 * description and charge count are brought up to date.
 */
using UnityEngine;
using TMPro;
using Localization;

public class TabletScanItem : MonoBehaviour
{
    [SerializeField] private Transform backgroundBlock;
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private TextMeshProUGUI itemDescription;
    [SerializeField] private GameObject estimateStamp;
    [SerializeField] private GameObject fakeStamp;
    [SerializeField] private GameObject pawnStamp;
    [SerializeField] private GameObject quickEstimateBlock;
    [SerializeField] private GameObject goBackButtonBlock;

    /// <summary>
    /// The item last passed to Initialize; ShowItemInfo and QuickEstimateButton read it, so
    /// Initialize must run first.
    /// </summary>
    private InventoryItem currentItem;
    /// <summary>
    /// Pawn flag given by the caller; it is combined with the item's own IsPawned when deciding
    /// whether to show the stamp.
    /// </summary>
    private bool isAPawn;

    public void Initialize(InventoryItem inventoryItem, bool isDirectScan = false, bool showQuickEstimate=false, ItemDescriptionType itemDescriptionType = ItemDescriptionType.FULL, bool isAPawn=false)
    {
        SoundManager.Instance.PlayScanItemSound();
        currentItem = inventoryItem;
        this.isAPawn = isAPawn;
        
        foreach (TextMeshProUGUI textMesh in backgroundBlock.GetComponentsInChildren<TextMeshProUGUI>())
        {
            textMesh.text = inventoryItem.Item.BaseItem.Name;
        }

        itemAsset.Initialize(inventoryItem.Item, false);
        // The go back button appears only when the scan was not opened directly.
        goBackButtonBlock.SetActive(!isDirectScan);

        // The pawn stamp shows if the caller marks the item as a pawn or if the item is already
        // pawned.
        ShowItemInfo(showQuickEstimate, itemDescriptionType, isAPawn || inventoryItem.IsPawned);
        
    }

    public void ShowItemInfo(bool showQuickEstimate, ItemDescriptionType itemDescriptionType, bool isAPawn)
    {
        itemDescription.text = currentItem.GetDescription(itemDescriptionType);
        estimateStamp.SetActive(currentItem.EstimatedByExpert);
        fakeStamp.SetActive(currentItem.IdentifiedAsFake);
        pawnStamp.SetActive(isAPawn);
        
        quickEstimateBlock.SetActive(showQuickEstimate);
        if (showQuickEstimate)
        {
            // Without an expert employee, the quick estimate button stays disabled and has no
            // label.
            if (GameManager.Instance.Game.Shop.HasEmployeeOfType(EmployeeType.EXPERT))
            {
                // Enabled only if this item has not had its quick estimate yet and the shop still
                // has expert charges; the label shows the charge count followed by a TextMeshPro
                // sprite tag, or is empty once the estimate has been used.
                quickEstimateBlock.GetComponent<ItemButton>().SetEnabled(!currentItem.QuickEstimateUsed && GameManager.Instance.Game.Shop.HasExpertCharges);
                quickEstimateBlock.transform.GetComponentInChildren<TextMeshProUGUI>().text =
                    currentItem.QuickEstimateUsed ? "" : GameManager.Instance.Game.Shop.ExpertCharges + "<sprite name=\"Charge\">";
            }
            else
            {
                quickEstimateBlock.GetComponent<ItemButton>().SetEnabled(false);
                quickEstimateBlock.transform.GetComponentInChildren<TextMeshProUGUI>().text = "";
            }
        }
    }

    public void QuickEstimateButton()
    {
        // Depending on the returned bool, shows a success window with the new and previous
        // estimates and the fake status, or a failure window.
        if (GameManager.Instance.Game.PerformExpertQuickEstimate(currentItem))
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("scanItemQuickEstimateTitle")
                ,TextService.QuickEstimateSuccessDescription(currentItem.EstimatedPrice,currentItem.PreviousEstimatedPrice, currentItem.IdentifiedAsFake));
        }
        else
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("scanItemQuickEstimateTitle")
                ,TextService.QuickEstimateFailDescription());
        }

        // Redraws with the quick estimate block and the full description, so the result of the
        // attempt is shown.
        ShowItemInfo(true, ItemDescriptionType.FULL, isAPawn || currentItem.IsPawned);
    }
}
