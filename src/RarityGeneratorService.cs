/*
 * Rolls a Rarity for items or special features from per-rarity probabilities that shift linearly
 * with fame level. GenerateRarity draws one random value and walks the Rarity values in order,
 * summing probabilities from one of two tables until the running total passes the check. Optional
 * minimum and maximum bounds fold the outer shares onto the bound rarities. The public Generate
 * methods only pick the table, and LogRarityRangesForLevel prints one level's six probabilities.
 */
using System;

using UnityEngine;

public static class RarityGeneratorService
{
    /// <summary>
    /// Both wrappers forward to GenerateRarity: this one selects the special-feature table, and
    /// GenerateItemRarity selects the item table.
    /// </summary>
    public static Rarity GenerateSpecialFeatureRarity(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        return GenerateRarity(fameLevel, false, minimumRarity, maximumRarity);
    }

    public static Rarity GenerateItemRarity(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        return GenerateRarity(fameLevel, true, minimumRarity, maximumRarity);
    }

    private static Rarity GenerateRarity(FameLevel fameLevel, bool isItem, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        // Bounds are checked against each other only when both are given. Equal bounds skip the
        // roll, and an inverted range logs an error and falls back to the maximum.
        if (minimumRarity != null && maximumRarity != null)
        {
            if (minimumRarity == maximumRarity)
                return (Rarity)minimumRarity;
            else if ((int)minimumRarity > (int)maximumRarity)
            {
                Debug.LogError("GenerateItemRarity, cannot generate rarity: minimumRarity (" + minimumRarity + ") is higher than maximum rarity (" + maximumRarity + ")");
                return (Rarity)maximumRarity;
            }
        }

        // One value is drawn for the whole walk; each rarity compares it with the running total,
        // not with its own share.
        float randomValue = UnityEngine.Random.value;

        float accumulatedProbability = 0;

        // Enum.GetValues lists values in ascending numeric order, which the cumulative walk and
        // the >= comparisons depend on.
        foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
        {
            float probability = isItem ? GetItemRarityProbability(fameLevel, rarity) : GetSpecialFeatureRarityProbability(fameLevel, rarity);
            accumulatedProbability += probability;

            // Rarities below the minimum still add their share but cannot be returned, so that
            // share lands on the first allowed rarity. Reaching the maximum returns it outright,
            // so all higher shares collapse onto it too.
            if (minimumRarity == null || rarity >= minimumRarity)
            {
                if (maximumRarity != null && rarity == maximumRarity)
                    return (Rarity)maximumRarity;
                else if (Utils.ProbabilityCheck(randomValue, accumulatedProbability))
                    return rarity;
            }
        }

        // Reached only when the random value exceeds the sum of the probabilities walked, so the
        // table rows for a level must add up to at least that value.
        throw new UnityException("GenerateRarity: The random value " + randomValue + " has no rarity equivalent, isItem = " + isItem);
    }

    /// <summary>
    /// The probability is startingValue plus levelModifier times (fame level integer - 1). At
    /// integer value 2 this gives 0.48, 0.28, 0.12, 0.07, 0.035 and 0.015, which sum to 1. For
    /// EXPERT, MASTER and GRANDMASTER the RARE row returns its fixed value directly, skipping the
    /// formula and the floor below.
    /// </summary>
    private static float GetItemRarityProbability(FameLevel fameLevel, Rarity rarity)
    {
        float startingValue;

        switch (rarity)
        {
            case Rarity.COMMON:
                startingValue = 0.6f;
                break;
            case Rarity.UNCOMMON:
                startingValue = 0.35f;
                break;
            case Rarity.RARE:
                startingValue = 0.05f;
                break;
            case Rarity.EPIC:
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                startingValue = 0;
                break;
            default:
                throw new UnityException("GetItemRarityProbability: Rarity " + rarity + " has no startingValue");
        }

        float levelModifier;

        switch (rarity)
        {
            case Rarity.COMMON:
                levelModifier = -0.120f;
                break;
            case Rarity.UNCOMMON:
                levelModifier = -0.070f;
                break;
            case Rarity.RARE:
                if (fameLevel == FameLevel.EXPERT)
                    return 0.28f; // to workaround that at 4 the value is 0.2800000012 
                else if (fameLevel == FameLevel.MASTER)
                    return 0.16f; //to workaround that at 5 the value is 0.1599999994
                else if (fameLevel == FameLevel.GRANDMASTER)
                    return 0.04f; //to workaround that at 6 the value is 0.03999999911
                else
                    levelModifier = 0.070f;
                break;
            case Rarity.EPIC:
                levelModifier = 0.070f;
                break;
            case Rarity.LEGENDARY:
                levelModifier = 0.035f;
                break;
            case Rarity.MYTHIC:
                levelModifier = 0.015f;
                break;
            default:
                throw new UnityException("GetItemRarityProbability: Rarity " + rarity + " has no levelModifier");
        }

        float result = startingValue + levelModifier * ((int)fameLevel - 1);

        // Results under 0.001 become 0. This clears float residue where a row reaches zero, such
        // as COMMON at integer value 6 (0.6 - 0.12 × 5), and removes any negative result.
        if (result < 0.001f)
            return 0;

        return result;
    }

    /// <summary>
    /// Uses the same formula as the item table with gentler modifiers. At integer value 2 the row
    /// is 0.5, 0.3, 0.12, 0.055, 0.025 and 0, which sum to 1. MYTHIC has a zero start and a zero
    /// modifier, so its share is always 0, and the RARE row returns fixed values for MASTER and
    /// GRANDMASTER.
    /// </summary>
    private static float GetSpecialFeatureRarityProbability(FameLevel fameLevel, Rarity rarity)
    {
        float startingValue;

        switch (rarity)
        {
            case Rarity.COMMON:
                startingValue = 0.6f;
                break;
            case Rarity.UNCOMMON:
                startingValue = 0.35f;
                break;
            case Rarity.RARE:
                startingValue = 0.05f;
                break;
            case Rarity.EPIC:
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                startingValue = 0;
                break;
            default:
                throw new UnityException("GetSpecialFeatureRarityProbability: Rarity " + rarity + " has no startingValue");
        }

        float levelModifier;

        switch (rarity)
        {
            case Rarity.COMMON:
                levelModifier = -0.100f;
                break;
            case Rarity.UNCOMMON:
                levelModifier = -0.050f;
                break;
            case Rarity.RARE:
                if (fameLevel == FameLevel.MASTER)
                    return 0.44f; //to workaround that at 5 the value is 0.4400000006
                else if (fameLevel == FameLevel.GRANDMASTER)
                    return 0.36f; //to workaround that at 6 the value is 0.3599999994
                else
                    levelModifier = 0.070f;
                break;
            case Rarity.EPIC:
                levelModifier = 0.055f;
                break;
            case Rarity.LEGENDARY:
                levelModifier = 0.025f;
                break;
            case Rarity.MYTHIC:
                levelModifier = 0;
                break;
            default:
                throw new UnityException("GetSpecialFeatureRarityProbability: Rarity " + rarity + " has no levelModifier");
        }

        float result = startingValue + levelModifier * ((int)fameLevel - 1);

        if (result < 0.001f)
            return 0;

        return result;
    }

    /// <summary>
    /// Uses the same table selection as GenerateRarity, so the logged values are exactly what the
    /// roll accumulates for that level.
    /// </summary>
    public static void LogRarityRangesForLevel(FameLevel fameLevel, bool isItem)
    {
        float commonProbability = isItem ? GetItemRarityProbability(fameLevel, Rarity.COMMON) : GetSpecialFeatureRarityProbability(fameLevel, Rarity.COMMON);
        float uncommonProbability = isItem ? GetItemRarityProbability(fameLevel, Rarity.UNCOMMON) : GetSpecialFeatureRarityProbability(fameLevel, Rarity.UNCOMMON);
        float rareProbability = isItem ? GetItemRarityProbability(fameLevel, Rarity.RARE) : GetSpecialFeatureRarityProbability(fameLevel, Rarity.RARE);
        float epicProbability = isItem ? GetItemRarityProbability(fameLevel, Rarity.EPIC) : GetSpecialFeatureRarityProbability(fameLevel, Rarity.EPIC);
        float legendaryProbability = isItem ? GetItemRarityProbability(fameLevel, Rarity.LEGENDARY) : GetSpecialFeatureRarityProbability(fameLevel, Rarity.LEGENDARY);
        float mythicProbability = isItem ? GetItemRarityProbability(fameLevel, Rarity.MYTHIC) : GetSpecialFeatureRarityProbability(fameLevel, Rarity.MYTHIC);

        Debug.Log("Rarity Probability for " + (isItem ? "item" : "specialFeature") +
            " for level " + fameLevel + ":\ncommonProbability = " + commonProbability +
            "\nuncommonProbability = " + uncommonProbability + "\nrareProbability = " + rareProbability + "\nepicProbability = " + epicProbability + "\nlegendaryProbability = " + legendaryProbability + "\nmythicProbability = " + mythicProbability);
    }
}
