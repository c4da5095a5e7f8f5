using System;
using UnityEngine;
using Localization;

/// <summary>
/// HOLIDAY must stay first (0): the catalogue leaves it out and uses the value minus one as a list index.
/// </summary>
public enum ItemCategory
{
    HOLIDAY,
    ART,
    BOOK,
    CLOTHING,
    JEWEL,
    TECHNOLOGY,
    WEAPON
}
public static class ItemCategoryMethods
{
    /// <summary>
    /// The input is upper-cased, so case does not matter. Null, empty or unknown input logs and falls back to HOLIDAY.
    /// </summary>
    public static ItemCategory ParseItemCategory(string itemCategoryString)
    {
        try
        {
            if (!String.IsNullOrEmpty(itemCategoryString))
            {
                return (ItemCategory)Enum.Parse(typeof(ItemCategory), itemCategoryString.ToUpperInvariant());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse ItemCategory " + e.Message);
        }
        Debug.LogError("Cannot parse ItemCategory " + itemCategoryString);
        return ItemCategory.HOLIDAY;
    }

    public static string GetEnumName()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("itemCategory"));
    }

    public static string GetName(this ItemCategory itemCategory)
    {
        return LocalizationManager.Instance.GetTextByKey("itemCategory" + TextService.Capitalize(itemCategory.ToString().ToLower()));
    }
}
