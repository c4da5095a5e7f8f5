/*
 * Defines the five reputation levels, from worst to best, and their helpers: parsing a level from
 * a data string, looking up localized names and help text, and mapping reputation points to a
 * level.
 */
using System;
using UnityEngine;
using Localization;

/// <summary>
/// Ordered from worst to best: Condition compares levels with >= and <=. Names are data strings.
/// </summary>
public enum ReputationLevel
{
    INFAMOUS,
    SHADY,
    NEUTRAL,
    TRUSTED,
    RESPECTED
}
public static class ReputationLevelMethods
{
    public static ReputationLevel ParseReputationLevel(string reputationLevelString)
    {
        try
        {
            if (!String.IsNullOrEmpty(reputationLevelString))
            {
                return (ReputationLevel)Enum.Parse(typeof(ReputationLevel), reputationLevelString.ToUpperInvariant());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse ReputationLevel " + e.Message);
        }
        Debug.LogError("Cannot parse ReputationLevel " + reputationLevelString);
        // Null, empty or unknown input falls back to NEUTRAL, the middle level.
        return ReputationLevel.NEUTRAL;
    }

    public static string GetEnumName()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("reputationLevel"));
    }

    public static string GetEnumHelpText()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("reputationLevelHelp"));
    }

    public static string GetName(this ReputationLevel reputationLevel)
    {
        return LocalizationManager.Instance.GetTextByKey("reputationLevel" + TextService.Capitalize(reputationLevel.ToString().ToLower()));
    }

    /// <summary>
    /// Reputation runs 1..100 in five bands of 20 points: 1-20 INFAMOUS ... 81-100 RESPECTED.
    /// </summary>
    public static ReputationLevel GetReputationLevelFromReputationPoints(int reputationPoints)
    {
        // Integer division maps points to a band: 1 and 20 give 0 (INFAMOUS), 21 gives 1 (SHADY),
        // 100 gives 4 (RESPECTED). The clamp keeps out-of-range points in the enum: 0 gives -1 /
        // 20 = 0, and 150 gives 7, clamped to 4.
        return (ReputationLevel)Mathf.Clamp((reputationPoints - 1) / 20, 0, (int)ReputationLevel.RESPECTED);
    }
}
