using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws an item: its name plate and the dirt layer of its condition. The base data has no size,
/// so no item counts as large and the photo frame stays hidden.
/// </summary>
public class ItemAsset : MonoBehaviour
{
    [SerializeField] private Image itemImage;
    [SerializeField] private Image conditionLayer;
    [SerializeField] private TextMeshProUGUI itemName;
    [SerializeField] private GameObject photoFrame;

    public void Initialize(Item item, bool inPhotoIfLarge)
    {
        itemImage.enabled = true;
        conditionLayer.enabled = true;
        conditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(item.ItemCondition.GetLayerSpriteName());
        itemName.text = item.BaseItem.Name;
        photoFrame.SetActive(false);
    }

    /// <summary>
    /// Empties the cell without deactivating it, so the grids still find it by GetComponentsInChildren;
    /// a catalogue cell also drops the lock and the button of the item it showed before.
    /// </summary>
    public void Invisibilize()
    {
        itemImage.enabled = false;
        conditionLayer.enabled = false;
        itemName.text = "";
        photoFrame.SetActive(false);
        if (GetComponent<ItemAssetButton>() != null)
        {
            GetComponent<ItemAssetButton>().Empty();
        }
    }
}
