using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A category tab of the item catalogue; it highlights itself when ItemCatalogueCanvas broadcasts
/// CategorySelect for its category.
/// </summary>
public class ItemCategoryButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private Button button;
    [SerializeField] private GameObject buttonBorder;

    private ItemCategory itemCategory;

    public ItemCategory ItemCategory { get => this.itemCategory; }

    public void Initialize(ItemCategory itemCategory)
    {
        this.itemCategory = itemCategory;
        label.text = itemCategory.GetName();
    }

    private void CategorySelect(ItemCategory selectedCategory)
    {
        bool isSelected = selectedCategory == this.itemCategory;
        buttonBorder.SetActive(isSelected);
        button.interactable = !isSelected;
    }

    public void CategoryButton()
    {
        GetComponentInParent<ItemCatalogueCanvas>().CategoryTabButton(this.itemCategory);
    }
}
