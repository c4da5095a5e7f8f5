/*
 * Defines the four player skills and their helpers: parsing a skill from a data string, looking up
 * its localized name and description from a key built on the enum name, and turning a skill value
 * into gameplay modifiers that grow in fixed steps.
 */
using System;
using UnityEngine;
using Localization;

/// <summary>
/// Names match the Condition members of the same spelling.
/// </summary>
public enum PlayerSkill
{
    CHARISMA,
    COMPETENCE,
    INSIGHT,
    LUCK
}
public static class PlayerSkillMethods
{
    public static PlayerSkill ParsePlayerSkill(string playerSkillString)
    {
        try
        {
            if (!String.IsNullOrEmpty(playerSkillString))
            {
                // The input is upper-cased first, so "luck" and "Luck" both parse to LUCK.
                return (PlayerSkill)Enum.Parse(typeof(PlayerSkill), playerSkillString.ToUpperInvariant());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse PlayerSkill " + e.Message);
        }
        // Null, empty or unknown input ends here and falls back to CHARISMA; an unknown name is
        // logged twice, once with the exception message and once with the input.
        Debug.LogError("Cannot parse PlayerSkill " + playerSkillString);
        return PlayerSkill.CHARISMA;
    }

    public static string GetName(this PlayerSkill playerSkill)
    {
        return LocalizationManager.Instance.GetTextByKey("playerSkill" + TextService.Capitalize(playerSkill.ToString().ToLower()));
    }

    public static string GetDescription(this PlayerSkill playerSkill)
    {
        return LocalizationManager.Instance.GetTextByKey("playerSkillDescription" + TextService.Capitalize(playerSkill.ToString().ToLower()));
    }

    /// <summary>
    /// Every modifier below is 0 at skill 0 and grows linearly with the skill value.
    /// </summary>
    public static float GetPositiveEncounterProbability(int luck)
    {
        // Luck 0 gives 0.4 and luck 9 gives 0.4 + 0.45 = 0.85.
        return 0.4f + luck * 0.05f;
    }

    public static float GetCustomerBonusByLuck(int luck)
    {
        // At the maximum of 9 this is 0.36.
        return luck * 0.04f;
    }

    public static float GetPriceVariationPercentageModifier(int charisma)
    {
        return charisma * 0.02f;
    }

    public static float GetLastCallProbabilityModifier(int charisma)
    {
        return charisma * 0.015f;
    }

    public static float GetCounterOfferModifier(int charisma)
    {
        return charisma * 0.03f;
    }

    public static float GetFakeDiscoveryProbabilityModifier(int charisma)
    {
        // At the maximum of 9 this is 0.45.
        return charisma * 0.05f;
    }
}
