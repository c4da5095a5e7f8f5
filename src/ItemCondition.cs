using System;
using UnityEngine;
using Localization;

/// <summary>
/// Ordered from worst to best: TERRIBLE is 0 and VERY_GOOD the maximum.
/// </summary>
public enum ItemCondition
{
    TERRIBLE,
    BAD,
    GOOD,
    VERY_GOOD
}
public static class ItemConditionMethods
{
    public static string GetEnumName()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("itemCondition"));
    }

    public static string GetName(this ItemCondition itemCondition)
    {
        return LocalizationManager.Instance.GetTextByKey("itemCondition" + TextService.Capitalize(itemCondition.ToString().ToLower()));
    }

    /// <summary>
    /// The share of the full price an item keeps in this condition; VERY_GOOD keeps it all.
    /// </summary>
    public static float GetPriceModifier(this ItemCondition itemCondition)
    {
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE:
                return 0.25f;
            case ItemCondition.BAD:
                return 0.5f;
            case ItemCondition.GOOD:
                return 0.75f;
            case ItemCondition.VERY_GOOD:
                return 1f;
        }
        throw new UnityException("ItemCondition " + itemCondition + " has no price modifier");
    }

    /// <summary>
    /// The name of the dirt overlay sprite for this condition.
    /// </summary>
    public static string GetLayerSpriteName(this ItemCondition itemCondition)
    {
        return "condition_" + itemCondition.ToString().ToLower();
    }
}
