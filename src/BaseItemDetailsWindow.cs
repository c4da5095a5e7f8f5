/*
 * Shows an item's base name and flavor text in a single-OK window, draws the item through the
 * linked ItemAsset, and plays a popup sound.
 */
using UnityEngine;

public class BaseItemDetailsWindow : MonoBehaviour
{
    [SerializeField] private ItemAsset itemAsset;

    public void Initialize(Item item)
    {
        itemAsset.Initialize(item, false);
        GetComponentInChildren<GenericWindow>().InitializeOkWindow(item.BaseItem.Name, item.BaseItem.FlavorText);

        SoundManager.Instance.PlayPopupSound();
    }
}
