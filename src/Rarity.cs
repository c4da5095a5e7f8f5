using System;
using UnityEngine;
using Localization;

public enum Rarity
{
    COMMON,
    UNCOMMON,
    RARE,
    EPIC,
    LEGENDARY,
    MYTHIC
}
public static class RarityMethods
{
    /// <summary>
    /// The input is upper-cased, so case does not matter. Null, empty or unknown input logs and falls back to COMMON.
    /// </summary>
    public static Rarity ParseRarity(string rarityString)
    {
        try
        {
            if (!String.IsNullOrEmpty(rarityString))
            {
                return (Rarity)Enum.Parse(typeof(Rarity), rarityString.ToUpperInvariant());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse Rarity " + e.Message);
        }
        Debug.LogError("Cannot parse Rarity " + rarityString);
        return Rarity.COMMON;
    }

    public static string GetEnumName()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("rarity"));
    }

    public static string GetName(this Rarity rarity)
    {
        return LocalizationManager.Instance.GetTextByKey("rarity" + TextService.Capitalize(rarity.ToString().ToLower()));
    }

    /// <summary>
    /// The base price of an item of this rarity, before year, condition and special features.
    /// </summary>
    public static long GetBasePrice(this Rarity rarity)
    {
        switch (rarity)
        {
            case Rarity.COMMON:
                return 100;
            case Rarity.UNCOMMON:
                return 500;
            case Rarity.RARE:
                return 2500;
            case Rarity.EPIC:
                return 15000;
            case Rarity.LEGENDARY:
                return 100000;
            case Rarity.MYTHIC:
                return 1000000;
        }
        throw new UnityException("Rarity " + rarity + " has no base price");
    }

    /// <summary>
    /// Added to the max bid factors of a sell auction: rarer items draw higher bids (COMMON 0, +0.05 a step).
    /// </summary>
    public static float GetPriceModifierForAuctionSell(this Rarity rarity)
    {
        return 0.05f * (int)rarity;
    }
}
