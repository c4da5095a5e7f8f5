/*
 * Shows a paged item catalogue grouped by category. A row of tabs shows a window of allCategories
 * starting at currentFirstCategoryIndex, and it scrolls one category per click. Choosing a
 * category loads its base items from the database, ordered by id, and shows one page at a time; a
 * page holds as many items as itemsGrid has children. Each item is a new VERY_GOOD Item with an
 * unlocked flag from lifetime stats, and grid slots with no item are hidden.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemCatalogueCanvas : MonoBehaviour
{
    [SerializeField] private Transform categoryTabs;
    [SerializeField] private Transform itemsGrid;

    [SerializeField] private Button prevPageButton;
    [SerializeField] private Button nextPageButton;
    [SerializeField] private Button prevCategoryButton;
    [SerializeField] private Button nextCategoryButton;

    [SerializeField] private TextMeshProUGUI pageNumber;

    private List<ItemCategory> allCategories;
    private int currentFirstCategoryIndex; // This holds the index of the first category shown

    private ItemCategory currentCategory;

    private List<BaseItem> categoryFilteredItems; // This holds the BaseItems, not the Items
    /// <summary>
    /// One-based: page 1 starts at item index 0.
    /// </summary>
    private int currentPage;
    private int totalPages;

    private void Start()
    {
        // Every ItemCategory value except HOLIDAY, in the order Enum.GetValues gives them, which
        // is sorted by underlying value.
        this.allCategories = new List<ItemCategory>((ItemCategory[])Enum.GetValues(typeof(ItemCategory)));
        this.allCategories.Remove(ItemCategory.HOLIDAY);

        this.InitializeCategoryTabs(0);
        // Selects whatever category the first tab now holds, with no sound when the screen opens.
        this.CategoryTabButton(categoryTabs.GetComponentsInChildren<ItemCategoryButton>()[0].ItemCategory, false);
    }

    private void InitializeCategoryTabs(int firstCategoryIndex)
    {
        this.currentFirstCategoryIndex = firstCategoryIndex;

        int tempCategoryIndex = firstCategoryIndex;
        // Fills one tab per child with consecutive categories, so firstCategoryIndex plus the tab
        // count must not pass allCategories.Count. Afterwards tempCategoryIndex is one past the
        // last shown category: with 10 categories and 6 tabs, starting at 4 shows indices 4 to 9
        // and disables the next button.
        for (int i = 0; i < this.categoryTabs.childCount; i++)
        {
            this.categoryTabs.GetComponentsInChildren<ItemCategoryButton>()[i].Initialize(this.allCategories[tempCategoryIndex]);
            tempCategoryIndex++;
        }

        prevCategoryButton.interactable = firstCategoryIndex > 0;
        nextCategoryButton.interactable = tempCategoryIndex < this.allCategories.Count;
    }

    public void CategoryTabButton(ItemCategory category, bool playSound = true)
    {
        this.currentCategory = category;

        this.transform.BroadcastMessage("CategorySelect", category);

        this.categoryFilteredItems = DatabaseManager.Instance.DataService.GetBaseItemByCategoryOrderById(category);

        // Rounds up: 25 items in a 12-slot grid give 3 pages, and an empty category gives 0.
        this.totalPages = Mathf.CeilToInt((float)this.categoryFilteredItems.Count / (float)this.itemsGrid.childCount);

        this.ShowItems(0);

        if (playSound)
            SoundManager.Instance.PlayTabletButtonSound();
    }

    private void ShowItems(int firstItemIndex)
    {
        currentPage = GetPageByFirstItemIndex(firstItemIndex);

        int tempItemIndex = firstItemIndex;
        // Slots are filled in child order from firstItemIndex; once the list runs out, the
        // remaining slots are hidden instead of being filled.
        foreach (ItemAssetButton itemAsset in itemsGrid.transform.GetComponentsInChildren<ItemAssetButton>())
        {
            if (tempItemIndex < this.categoryFilteredItems.Count)
            {
                itemAsset.Initialize(GenerateItem(this.categoryFilteredItems[tempItemIndex]), IsItemUnlocked(this.categoryFilteredItems[tempItemIndex].Id));
                tempItemIndex++;
            }
            else
            {
                itemAsset.GetComponent<ItemAsset>().Invisibilize();
            }
        }

        prevPageButton.interactable = currentPage > 1;
        // Next stays enabled while the next page's first index is inside the list: with 25 items
        // and 12 slots, page 2 gives 24, which is less than 25, so page 3 is reachable.
        nextPageButton.interactable = GetIndexOfFirstItemInPage(currentPage + 1) < this.categoryFilteredItems.Count;
        pageNumber.text = TextService.GetActualValueOnTotalValue(currentPage, totalPages);
    }

    public void ScrollCategoryButton(bool goNext)
    {
        // update which categories are shown
        currentFirstCategoryIndex = goNext ? currentFirstCategoryIndex + 1 : currentFirstCategoryIndex - 1;
        InitializeCategoryTabs(currentFirstCategoryIndex);

        // change currently selected category when it's no longer shown
        // (no need to check for going next, as the currently selected category will always stay on the first or last position, which remain unchanged)
        if ((int)currentCategory - 1 < currentFirstCategoryIndex)
        {
            CategoryTabButton(currentCategory + 1, false);
        }
        else if ((int)currentCategory > currentFirstCategoryIndex + categoryTabs.childCount)
        {
            CategoryTabButton(currentCategory - 1, false);
        }
        else
        {
            this.transform.BroadcastMessage("CategorySelect", currentCategory);
        }

        SoundManager.Instance.PlayTabletButtonSound();
    }

    public void ScrollItemsButton(bool goNext)
    {
        // Steps one page from currentPage and shows from that page's first item; the page buttons
        // are non-interactable at either end.
        this.ShowItems(GetIndexOfFirstItemInPage(this.currentPage + (goNext ? 1 : -1)));

        SoundManager.Instance.PlayTabletButtonSound();
    }

    private int GetPageByFirstItemIndex(int itemIndex)
    {
        // With 12 slots, index 0 gives page 1 and index 12 gives page 2.
        return Mathf.CeilToInt(((float)itemIndex + 1) / (float)itemsGrid.childCount);
    }

    private int GetIndexOfFirstItemInPage(int page)
    {
        // Reverses GetPageByFirstItemIndex for page starts: page 3 with 12 slots starts at index
        // 24.
        return (page - 1) * itemsGrid.childCount;
    }

    private Item GenerateItem(BaseItem baseItem)
    {
        // Only the base item and a fixed VERY_GOOD condition are set on the new Item.
        return new Item()
        {
            BaseItem = baseItem,
            ItemCondition = ItemCondition.VERY_GOOD
        };
    }

    private bool IsItemUnlocked(int id)
    {
        return GameManager.Instance.LifetimeStats.IsBaseItemUnlocked(id);
    }

    public void MainMenuButton()
    {
        LevelManager.Instance.LoadMainMenu();

        SoundManager.Instance.PlayTabletBackButtonSound();
    }
}
