/*
 * Previews base items. For the selected BaseItem it builds a temporary Item with the current
 * condition and passes it to an ItemAsset together with a photo-frame flag. It also labels the
 * item's id and name, the condition and the flag. The item index wraps around the list, the
 * condition steps through ItemCondition with wrapping, and a search selects an item by its
 * BaseItem Id.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemAppearanceTest : MonoBehaviour {
    [SerializeField] ItemAsset itemAsset;
    [SerializeField] TextMeshProUGUI itemText;
    [SerializeField] TextMeshProUGUI conditionText;
    [SerializeField] TextMeshProUGUI inPhotoText;
    [SerializeField] Text inputTextId;

    List<BaseItem> allBaseItemsList;
    int currentItemIndex;
    ItemCondition currentItemCondition = ItemCondition.VERY_GOOD;
    bool currentItemInPhotoIfLarge = true;

    void Start() {
        allBaseItemsList = DatabaseManager.Instance.DataService.GetAllBaseItem();
        RenderItem();
    }

    public void ChangeItem(bool increment) {
        currentItemIndex = increment ? currentItemIndex + 1 : currentItemIndex - 1;
        if (currentItemIndex < 0) {
            currentItemIndex = allBaseItemsList.Count - 1;
        } else if (currentItemIndex >= allBaseItemsList.Count) {
            currentItemIndex = 0;
        }
        
        RenderItem();
    }

    public void ChangeCondition(bool increment) {
        // Enum arithmetic steps the condition; values below zero wrap to VERY_GOOD, and values
        // above VERY_GOOD wrap to TERRIBLE.
        currentItemCondition = increment ? currentItemCondition + 1 : currentItemCondition - 1;
        if (currentItemCondition < 0) {
            currentItemCondition = ItemCondition.VERY_GOOD;
        } else if (currentItemCondition > ItemCondition.VERY_GOOD) {
            currentItemCondition = ItemCondition.TERRIBLE;
        }

        RenderItem();
    }

    public void ChangePhotoFrame() {
        // Flips the flag passed to ItemAsset.Initialize and redraws the item.
        currentItemInPhotoIfLarge = !currentItemInPhotoIfLarge;
        RenderItem();
    }

    public void SearchItem() {
        if (string.IsNullOrEmpty(inputTextId.text)) {
            Debug.LogError("Search id is empty!");
            return;
        }

        // Non-numeric text is not caught here, so int.Parse throws.
        var searchId = int.Parse(inputTextId.text);
        var found = false;
        // This is a linear search by BaseItem Id, not by list position; the first match wins, and
        // a miss leaves the current item unchanged.
        for (int i = 0; i< allBaseItemsList.Count; i++) {
            if (allBaseItemsList[i].Id == searchId) {
                found = true;
                currentItemIndex = i;
                break;
            }
        }

        if (!found) {
            Debug.LogError("Id not found!");
            return;
        }

        RenderItem();
    }

    void RenderItem() {
        // A fresh Item is built on every render with only its base item and condition set.
        var item = new Item();
        item.BaseItem = allBaseItemsList[currentItemIndex];
        item.ItemCondition = currentItemCondition;
        
        itemAsset.Initialize(item, currentItemInPhotoIfLarge);
        itemText.text = TextService.GetLabelAndValue(item.BaseItem.Id.ToString(), item.BaseItem.Name);
        conditionText.text = ItemConditionMethods.GetName(currentItemCondition);
        inPhotoText.text = currentItemInPhotoIfLarge.ToString();
    }
}
