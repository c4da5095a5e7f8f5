/*
 * Lists the outcomes that can be applied, and renders each outcome with a numeric amount as a
 * localized line. Several kinds share one layout: a capitalized label, a coloured value and an
 * optional parenthesized detail from additionalInfo. The MOD_ kinds use a duration in life, and
 * FLAVOR_TEXT treats additionalInfo as a localization key. Parsing, like Condition parsing, is
 * case-sensitive and throws.
 */
using System;
using UnityEngine;
using Localization;

public enum Effect { NOTHING,
    CASH, LEVEL_CASH,
    ITEM, ITEM_REPAIR, ITEM_DAMAGE, ITEM_RARITY_ADD_1, ITEM_RARITY_REMOVE_1, ITEM_CATEGORY_REMOVE_1, ITEM_FAKE,
    REPUTATION,
    MOD_CUSTOMERS,
    MOD_ITEM_PRICES,
    MOD_FAKES,
    EMPLOYEE_HIRE, EMPLOYEE_FIRE,
    CONSUME_CHARGE_BRAINWASHER,
    CONSUME_CHARGE_EXPERT,
    FLAVOR_TEXT
}
public static class EffectMethods
{
    /// <summary>
    /// An unknown name is logged and rethrown. A null or empty string throws the UnityException
    /// below, so callers must handle the exception.
    /// </summary>
    public static Effect ParseEffect(string effectString)
    {
        try
        {
            if (!String.IsNullOrEmpty(effectString))
            {
                return (Effect)Enum.Parse(typeof(Effect), effectString);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse Effect " + e.Message);
            throw e;
        }
        throw new UnityException("Cannot parse Effect " + effectString);
    }

    /// <summary>
    /// The value is a long, but the modifier and charge kinds narrow it to int. The life argument
    /// is read only by the MOD_ kinds. Item and employee lines always append " (" + additionalInfo
    /// + ")", which gives " ()" with the default empty string.
    /// </summary>
    public static string GetDescription(this Effect effect, long value, int life = 0, string additionalInfo = "")
    {
        switch (effect)
        {
            case Effect.NOTHING:
                return TextService.NothingHappens();
            case Effect.CASH:
            case Effect.LEVEL_CASH:
                return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Cash()), TextService.ColoredValue(value, true, false, true), false, true);
            case Effect.ITEM:
                return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Item()), TextService.ColoredValue(value, false, false, true) + " (" + additionalInfo + ")", false, true);
            case Effect.ITEM_REPAIR:
                return TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("repaired")), TextService.ColoredValue(value, false, false, true) + " (" + additionalInfo + ")", false, true);
            case Effect.ITEM_DAMAGE:
                // This line has the same layout as ITEM_REPAIR except for its key and a false
                // fourth argument to ColoredValue.
                return TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("damaged")), TextService.ColoredValue(value, false, false, false) +  " (" + additionalInfo + ")", false, true);
            case Effect.ITEM_RARITY_ADD_1:
            case Effect.ITEM_RARITY_REMOVE_1:
            case Effect.ITEM_CATEGORY_REMOVE_1:
            case Effect.ITEM_FAKE:
                return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Item()), TextService.ColoredValue(value, false, false, true) + " (" + additionalInfo + ")", false, true);
            case Effect.REPUTATION:
                return TextService.GetLabelAndValue(ReputationLevelMethods.GetEnumName(), TextService.ColoredValue(value, false, false, true), false, true);
            case Effect.MOD_CUSTOMERS:
                return TextService.DailyCustomersModifier((int)value, life);
            case Effect.MOD_ITEM_PRICES:
                return TextService.ItemPricesModifier((int)value, life);
            case Effect.MOD_FAKES:
                return TextService.FakeItemsModifier((int)value, life);
            case Effect.EMPLOYEE_HIRE:
            case Effect.EMPLOYEE_FIRE:
                return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Employee()), TextService.ColoredValue(value, false, false, true) + " (" + additionalInfo + ")", false, true);
            case Effect.CONSUME_CHARGE_BRAINWASHER:
                // Passes -1 where Condition.GetDescription passes the shop's current charges, and
                // passes true where Condition passes false.
                return TextService.ConsumeChargesLabel(EmployeeType.BRAINWASHER, (int)value, -1, true);
            case Effect.CONSUME_CHARGE_EXPERT:
                return TextService.ConsumeChargesLabel(EmployeeType.EXPERT, (int)value, -1, true);
            case Effect.FLAVOR_TEXT:
                // The value is ignored here. additionalInfo is looked up directly as a
                // localization key.
                return LocalizationManager.Instance.GetTextByKey(additionalInfo);
            default:
                Debug.LogError("EncounterEffect " + effect.ToString() + " not managed by EffectMethods.GetDescription!");
                return "";
        }
    }
}
