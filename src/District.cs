/*
 * Lists the districts and turns them into localized labels. Parsing upper-cases its input and
 * falls back to SUBURB instead of throwing.
 */
using System;
using UnityEngine;
using Localization;

public enum District
{
    SUBURB,
    THE_OUTSKIRTS,
    DOWNTOWN,
    LUXURY_TOWER
}
public static class DistrictMethods
{
    /// <summary>
    /// A null, empty or unknown name is logged and yields SUBURB, so callers always get a usable
    /// district.
    /// </summary>
    public static District ParseDistrict(string districtString)
    {
        try
        {
            if (!String.IsNullOrEmpty(districtString))
            {
                return (District)Enum.Parse(typeof(District), districtString.ToUpperInvariant());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse District " + e.Message);
        }
        Debug.LogError("Cannot parse District " + districtString);
        return District.SUBURB;
    }

    public static string GetEnumName()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("district"));
    }

    public static string GetName(this District district)
    {
        return LocalizationManager.Instance.GetTextByKey("district" + TextService.Capitalize(district.ToString().ToLower()));
    }

    /// <summary>
    /// Combines the capitalized "district" label with the district's own name through
    /// GetLabelAndValue.
    /// </summary>
    public static string GetDescription(this District district)
    {
        return TextService.GetLabelAndValue(GetEnumName(), district.GetName(), false, true);
    }

    /// <summary>
    /// Of the four districts, only LUXURY_TOWER is premium-only.
    /// </summary>
    public static bool IsPremiumOnly(this District district)
    {
        return district == District.LUXURY_TOWER;
    }
}
