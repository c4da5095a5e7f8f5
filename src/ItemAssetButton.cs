using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A catalogue cell (an ItemAsset sits on the same object); an unlocked item opens its details.
/// </summary>
public class ItemAssetButton : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private GameObject lockedIcon;

    private Item item;

    public void Initialize(Item item, bool isUnlocked)
    {
        this.item = item;
        GetComponent<ItemAsset>().Initialize(item, true);
        lockedIcon.SetActive(!isUnlocked);
        button.interactable = isUnlocked;
    }

    public void Empty()
    {
        this.item = null;
        lockedIcon.SetActive(false);
        button.interactable = false;
    }

    public void ItemButton()
    {
        if (button.interactable)
        {
            AllWindowsCanvas.Instance.ShowBaseItemDetailsWindow(item);
        }
    }
}
