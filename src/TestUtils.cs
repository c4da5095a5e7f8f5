/*
 * Helpers for the test scripts: year thresholds for sorting items into eras, averages and
 * percentages for reports, and minimal test items.
 */
using UnityEngine;
using System;

public static class TestUtils
{
    #region Const
    /// <summary>
    /// Lower bounds, each inclusive, of the modern, old, renaissance and medieval bands; years
    /// below 1000 count as ancient.
    /// </summary>
    public const int MODERN_ITEM_THRESHOLD = 1900;
    public const int OLD_ITEM_THRESHOLD = 1600;
    public const int RENAISSANCE_ITEM_THRESHOLD = 1300;
    public const int MEDIEVAL_ITEM_THRESHOLD = 1000;
    #endregion

    public static string GetAverageString(long totalSumOfOccurrencies, int totalNumberOfEntries, bool rounded = true)
    {
        return GetAverage(totalSumOfOccurrencies, totalNumberOfEntries, rounded) + "";
    }
    /// <summary>
    /// Zero entries return 0 when the sum is also 0 and throw otherwise. With rounding, 10 over 4
    /// gives 2.5, which Mathf.Round rounds to 2 because ties go to the even number.
    /// </summary>
    public static float GetAverage(long sumOfValues, int totalNumberOfEntries, bool rounded = false)
    {
        if (totalNumberOfEntries == 0)
        {
            if (sumOfValues != 0)
            {
                throw new UnityException("Average error");
            }

            return 0;
        }
        
        if (rounded)
        {
            return Mathf.Round((float)sumOfValues / (float)totalNumberOfEntries);
        }
        else
        {
            return (float)sumOfValues / (float)totalNumberOfEntries;
        }
    }
    public static string GetPercentageString(long value, long totalValue)
    {
        // Rounded to two decimals. A totalValue of 0 gives a float division result of NaN or
        // infinity instead of an exception.
        return Math.Round(GetPercentage(value, totalValue), 2) + "%";
    }
    public static float GetPercentage(long value, long totalValue)
    {
        return ((float)value / (float)totalValue) * 100;
    }
    /// <summary>
    /// Builds a bare item whose production year is the current year and whose year range covers the
    /// last 100 years; a finalPrice of 0 leaves ForcedPrice unset.
    /// </summary>
    public static Item GetTestItem(long finalPrice, Rarity rarity)
    {
        Item item = new Item();
        BaseItem baseItem = new BaseItem();
        baseItem.Rarity = rarity;
        item.BaseItem = baseItem;
        item.BaseItem.YearMax = System.DateTime.Now.Year;
        item.BaseItem.YearMin = System.DateTime.Now.Year - 100;
        item.ProductionYear = System.DateTime.Now.Year;
        if (finalPrice != 0)
        {
            item.ForcedPrice = finalPrice;
        }
        return item;
    }
    public static InventoryItem GetTestInventoryItem(long finalPrice, Rarity rarity)
    {
        return new InventoryItem(GetTestItem(finalPrice, rarity));
    }
}
