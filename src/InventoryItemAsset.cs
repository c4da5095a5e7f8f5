using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the tablet inventory; an empty cell (null item) cannot be clicked. Its button calls
/// TabletItemsSection.ItemAssetButton with the cell's child index.
/// </summary>
public class InventoryItemAsset : MonoBehaviour
{
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private Button button;
    [SerializeField] private GameObject selectionBorder;
    [SerializeField] private GameObject lockedIcon;

    private string inventoryItemID;
    private bool isSelected;

    public string InventoryItemID { get => this.inventoryItemID; }
    public bool IsSelected { get => this.isSelected; }

    public void Initialize(InventoryItem inventoryItem, bool isClickable)
    {
        this.inventoryItemID = inventoryItem?.Id;
        if (inventoryItem == null)
        {
            itemAsset.Invisibilize();
        }
        else
        {
            itemAsset.Initialize(inventoryItem.Item, false);
        }
        lockedIcon.SetActive(inventoryItem != null && inventoryItem.Locked);
        button.interactable = inventoryItem != null && isClickable;
    }

    public void SetSelection(bool isSelected)
    {
        this.isSelected = isSelected;
        selectionBorder.SetActive(isSelected);
    }
}
