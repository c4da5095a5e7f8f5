/*
 * Defines the kinds of requirement that are checked against the game state, plus extension methods
 * that read a condition together with its string value against a Game. IsValid decides whether the
 * requirement holds, and GetDescription renders it as a bracketed label. Both methods switch over
 * the same members and parse the string per case, so the value's format depends on the condition:
 * an integer count or level, a cash amount, or the name of a rarity, category, fame level or
 * reputation level. Neither method lets an exception escape; a malformed value is logged and
 * yields false or an empty string. ParseCondition, by contrast, throws on bad input.
 */
using System;
using UnityEngine;
using Localization;

/// <summary>
/// Member names are read as text elsewhere in this file. The trailing digit of ITEM_RARITY_n and
/// ITEM_CATEGORY_n is split out and used as a count. The employee and skill names are passed to the
/// EmployeeType and PlayerSkill parsers. Renaming a member therefore changes behaviour, not just
/// spelling.
/// </summary>
public enum Condition
{
    NONE,
    ENCOUNTER, ENCOUNTER_NOT,
    CHOICE, CHOICE_NOT,
    CASH, LEVEL_CASH,
    ITEM, ITEM_FREE_SLOTS, ITEM_RARITY_1, ITEM_RARITY_2, ITEM_RARITY_3, ITEM_CATEGORY_1, ITEM_CATEGORY_2, ITEM_CATEGORY_3, ITEM_FAKE, ITEM_NO_FAKES, ITEM_REPAIRABLE, ITEM_DAMAGEABLE,
    EMPLOYEE, EMPLOYEE_FREE_SLOTS, ANALYST, CLERK, LUCKY_GUY, PROFILER, ADVERTISER, BOUNCER, EXPERT, RESTORER, BRAINWASHER, FORGER,
    CHARISMA, COMPETENCE, INSIGHT, LUCK,
    FAME_LEVEL_MIN, FAME_LEVEL_MAX,
    REPUTATION_LEVEL_MIN, REPUTATION_LEVEL_MAX,
    CHARGE_BRAINWASHER,
    CHARGE_EXPERT
}
public static class ConditionMethods
{
    /// <summary>
    /// Parsing is case-sensitive here because the string is not upper-cased first. An unknown name
    /// is logged and rethrown. A null or empty string skips the try block and throws the
    /// UnityException below.
    /// </summary>
    public static Condition ParseCondition(string conditionString)
    {
        try {
            if (!String.IsNullOrEmpty(conditionString)) {
                return (Condition)Enum.Parse(typeof(Condition), conditionString);
            }
        } catch (Exception e) {
            Debug.LogError("Cannot parse Condition " + e.Message);
            throw e;
        }
        throw new UnityException("Cannot parse Condition " + conditionString);
    }

    /// <summary>
    /// Every member except NONE counts as special.
    /// </summary>
    public static bool IsSpecial(this Condition condition)
    {
        return condition != Condition.NONE;
    }

    /// <summary>
    /// Returns the label wrapped in square brackets, for example "[" + label + "]". The kinds that
    /// are not shown (NONE, ENCOUNTER, CHOICE and their _NOT forms) return "" with no brackets. Any
    /// parse failure inside the switch is caught below and also returns "".
    /// </summary>
    public static string GetDescription(this Condition condition, string value, Game game)
    {
        string description = "[";
        try
        {
            switch (condition)
            {
                case Condition.NONE:
                case Condition.ENCOUNTER:
                case Condition.ENCOUNTER_NOT:
                case Condition.CHOICE:
                case Condition.CHOICE_NOT:
                    return "";
                case Condition.CASH:
                case Condition.LEVEL_CASH:
                    // The value is parsed as a long first for both kinds. For LEVEL_CASH it must
                    // also fit an int, because it is then reparsed and scaled by
                    // Utils.GetLevelCash with the current fame level. Too large a value throws,
                    // and the catch turns that into "".
                    long cash = long.Parse(value);
                    if (condition == Condition.LEVEL_CASH) cash = Utils.GetLevelCash(int.Parse(value), game.FameLevel);
                    description += TextService.GetLabelAndValue(TextService.Cash(), LocalizationManager.Instance.GetLocalizedStringForCurrency(cash), false, false);
                    break;
                case Condition.ITEM:
                    description += TextService.GetLabelAndValue(TextService.Item(), value, false, false);
                    break;
                case Condition.ITEM_FREE_SLOTS:
                    description += TextService.GetLabelAndValue(TextService.InventorySlots(), value, false, false);
                    break;
                case Condition.ITEM_RARITY_1:
                case Condition.ITEM_RARITY_2:
                case Condition.ITEM_RARITY_3:
                    // "ITEM_RARITY_2".Split('_') gives ["ITEM","RARITY","2"], so index 2 yields
                    // "2". This is the count that IsValid requires, shown after the rarity name.
                    string rarityNumber = " " + condition.ToString().Split('_')[2];
                    description += TextService.GetLabelAndValue(RarityMethods.GetEnumName(), RarityMethods.GetName(RarityMethods.ParseRarity(value)) + rarityNumber, false, false);
                    break;
                case Condition.ITEM_CATEGORY_1:
                case Condition.ITEM_CATEGORY_2:
                case Condition.ITEM_CATEGORY_3:
                    string categoryNumber = " " + condition.ToString().Split('_')[2];
                    description += TextService.GetLabelAndValue(ItemCategoryMethods.GetEnumName(), ItemCategoryMethods.GetName(ItemCategoryMethods.ParseItemCategory(value)) + categoryNumber, false, false);
                    break;
                case Condition.ITEM_FAKE:
                    description += TextService.GetLabelAndValue(TextService.Fake(), value, false, false);
                    break;
                case Condition.ITEM_NO_FAKES:
                    // The value string is ignored for ITEM_NO_FAKES. A fixed "0" is displayed
                    // because IsValid requires exactly zero fakes.
                    description += TextService.GetLabelAndValue(TextService.Fake(), "0", false, false);
                    break;
                case Condition.ITEM_REPAIRABLE:
                    // The trailing "-" and "+" on the item-condition names mirror the "+" and "-"
                    // used for the fame and reputation minimums and maximums below.
                    description += TextService.GetLabelAndValue(ItemConditionMethods.GetEnumName() + " " + ItemConditionMethods.GetName(ItemCondition.GOOD) + "-", value, false, false);
                    break;
                case Condition.ITEM_DAMAGEABLE:
                    description += TextService.GetLabelAndValue(ItemConditionMethods.GetEnumName() + " " + ItemConditionMethods.GetName(ItemCondition.BAD) + "+", value, false, false);
                    break;
                case Condition.EMPLOYEE:
                    description += TextService.GetLabelAndValue(TextService.Employee(), value, false, false);
                    break;
                case Condition.EMPLOYEE_FREE_SLOTS:
                    description += TextService.GetLabelAndValue(TextService.EmployeeSlots(), value, false, false);
                    break;
                case Condition.ANALYST:
                case Condition.CLERK:
                case Condition.LUCKY_GUY:
                case Condition.PROFILER:
                case Condition.ADVERTISER:
                case Condition.BOUNCER:
                case Condition.EXPERT:
                case Condition.RESTORER:
                case Condition.BRAINWASHER:
                case Condition.FORGER:
                    // The condition's own name is parsed as an EmployeeType, and the value is the
                    // minimum level, so value must be an integer.
                    description += EmployeeTypeMethods.GetNameAndLevel(EmployeeTypeMethods.ParseEmployeeType(condition.ToString()), int.Parse(value));
                    break;
                case Condition.CHARISMA:
                case Condition.COMPETENCE:
                case Condition.INSIGHT:
                case Condition.LUCK:
                    // The condition's own name doubles as the PlayerSkill name. The value is the
                    // minimum skill value and is shown as text without being parsed.
                    description += TextService.GetLabelAndValue(PlayerSkillMethods.GetName(PlayerSkillMethods.ParsePlayerSkill(condition.ToString())), value, false, false);
                    break;
                case Condition.FAME_LEVEL_MIN:
                    // "+" marks a minimum level and "-" a maximum, matching the inclusive >= and
                    // <= comparisons in IsValid.
                    description += TextService.GetLabelAndValue(FameLevelMethods.GetEnumName(), FameLevelMethods.GetName(FameLevelMethods.ParseFameLevel(value)) + "+", false, false);
                    break;
                case Condition.FAME_LEVEL_MAX:
                    description += TextService.GetLabelAndValue(FameLevelMethods.GetEnumName(), FameLevelMethods.GetName(FameLevelMethods.ParseFameLevel(value)) + "-", false, false);
                    break;
                case Condition.REPUTATION_LEVEL_MIN:
                    description += TextService.GetLabelAndValue(ReputationLevelMethods.GetEnumName(), ReputationLevelMethods.GetName(ReputationLevelMethods.ParseReputationLevel(value)) + "+", false, false);
                    break;
                case Condition.REPUTATION_LEVEL_MAX:
                    description += TextService.GetLabelAndValue(ReputationLevelMethods.GetEnumName(), ReputationLevelMethods.GetName(ReputationLevelMethods.ParseReputationLevel(value)) + "-", false, false);
                    break;
                case Condition.CHARGE_BRAINWASHER:
                    // The shop's current charge count is passed here. Effect.GetDescription passes
                    // -1 in the same slot with a final true.
                    description += TextService.ConsumeChargesLabel(EmployeeType.BRAINWASHER, int.Parse(value), game.Shop.BrainwashCharges, false);
                    break;
                case Condition.CHARGE_EXPERT:
                    description += TextService.ConsumeChargesLabel(EmployeeType.EXPERT, int.Parse(value), game.Shop.ExpertCharges, false);
                    break;
                // Every declared member has a case, so this branch is reached only by an integer
                // cast to Condition outside the declared members.
                default:
                    Debug.LogError("Condition " + condition.ToString() + " not managed by ConditionMethods.GetName!");
                    return "";
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception while getting name for condition " + condition.ToString() + " with value " + value + ": " + e.ToString());
            return "";
        }
        // The closing bracket is added only on the break paths. The early returns above skip both
        // brackets.
        return description + "]";
    }

    /// <summary>
    /// Evaluates the condition against the current Game. NONE always passes. A malformed value or a
    /// failing lookup is logged and counts as not met, so bad data silently blocks rather than
    /// allows.
    /// </summary>
    public static bool IsValid(this Condition condition, string value, Game game)
    {
        try
        {
            switch (condition)
            {
                case Condition.NONE: return true;
                // These test whether the encounter or choice id given in value is in the game's
                // completed sets. The _NOT forms simply negate the test.
                case Condition.ENCOUNTER: return game.CompletedEncounters.Contains(int.Parse(value));
                case Condition.ENCOUNTER_NOT: return !game.CompletedEncounters.Contains(int.Parse(value));
                case Condition.CHOICE: return game.CompletedEncounterChoices.Contains(int.Parse(value));
                case Condition.CHOICE_NOT: return !game.CompletedEncounterChoices.Contains(int.Parse(value));
                case Condition.CASH:
                case Condition.LEVEL_CASH:
                    long cash = long.Parse(value);
                    // For LEVEL_CASH the value is a level scaled by fame rather than a literal
                    // amount. For example, with value "3", the threshold is Utils.GetLevelCash(3,
                    // game.FameLevel), and the player needs at least that much cash. The check is
                    // inclusive.
                    if (condition == Condition.LEVEL_CASH) cash = Utils.GetLevelCash(int.Parse(value), game.FameLevel);
                    return game.Cash >= cash;
                case Condition.ITEM:
                    // Counts whatever GetItemsForEncounter returns with all three arguments null,
                    // and needs at least value of them.
                    return game.Shop.GetItemsForEncounter(null, null, null).Count >= int.Parse(value);
                case Condition.ITEM_FREE_SLOTS:
                    return game.Shop.NumberOfFreeInventorySlots >= int.Parse(value);
                case Condition.ITEM_RARITY_1:
                case Condition.ITEM_RARITY_2:
                case Condition.ITEM_RARITY_3:
                    // Here value names the rarity and the enum suffix gives the count.
                    // ITEM_RARITY_2 with a rarity name passes when at least 2 items of that rarity
                    // are returned.
                    return game.Shop.GetItemsForEncounter(RarityMethods.ParseRarity(value), null, null).Count >= int.Parse(condition.ToString().Split('_')[2]);
                case Condition.ITEM_CATEGORY_1:
                case Condition.ITEM_CATEGORY_2:
                case Condition.ITEM_CATEGORY_3:
                    return game.Shop.GetItemsForEncounter(null, ItemCategoryMethods.ParseItemCategory(value), null).Count >= int.Parse(condition.ToString().Split('_')[2]);
                case Condition.ITEM_FAKE:
                    return game.Shop.GetItemsForEncounter(null, null, true).Count >= int.Parse(value);
                case Condition.ITEM_NO_FAKES:
                    // ITEM_NO_FAKES ignores value and passes only when the fake-item query returns
                    // none.
                    return game.Shop.GetItemsForEncounter(null, null, true).Count == 0;
                case Condition.ITEM_REPAIRABLE:
                    return game.Shop.NumberOfRepairableItems >= int.Parse(value);
                case Condition.ITEM_DAMAGEABLE:
                    return game.Shop.NumberOfDamageableItems >= int.Parse(value);
                case Condition.EMPLOYEE:
                    return game.Shop.NumberOfFilledEmployeeSlots >= int.Parse(value);
                case Condition.EMPLOYEE_FREE_SLOTS:
                    return game.Shop.NumberOfFreeEmployeeSlots >= int.Parse(value);
                case Condition.ANALYST:
                case Condition.CLERK:
                case Condition.LUCKY_GUY:
                case Condition.PROFILER:
                case Condition.ADVERTISER:
                case Condition.BOUNCER:
                case Condition.EXPERT:
                case Condition.RESTORER:
                case Condition.BRAINWASHER:
                case Condition.FORGER:
                    // Passes as soon as any employee of the matching type has a level at or above
                    // value. A shop with no employee of that type fails.
                    foreach (Employee employee in game.Shop.GetEmployeeListByType(EmployeeTypeMethods.ParseEmployeeType(condition.ToString())))
                    {
                        if (employee.Level >= int.Parse(value)) return true;
                    }
                    return false;
                case Condition.CHARISMA:
                case Condition.COMPETENCE:
                case Condition.INSIGHT:
                case Condition.LUCK:
                    return game.GetActualPlayerSkillValue(PlayerSkillMethods.ParsePlayerSkill(condition.ToString())) >= int.Parse(value);
                case Condition.FAME_LEVEL_MIN:
                    // Both fame bounds are inclusive, so a MIN and a MAX with the same level pass
                    // only at exactly that level.
                    return game.FameLevel >= FameLevelMethods.ParseFameLevel(value);
                case Condition.FAME_LEVEL_MAX:
                    return game.FameLevel <= FameLevelMethods.ParseFameLevel(value);
                case Condition.REPUTATION_LEVEL_MIN:
                    return game.Player.ReputationLevel >= ReputationLevelMethods.ParseReputationLevel(value);
                case Condition.REPUTATION_LEVEL_MAX:
                    return game.Player.ReputationLevel <= ReputationLevelMethods.ParseReputationLevel(value);
                case Condition.CHARGE_BRAINWASHER:
                    // The charge checks are inclusive, so a requirement of 0 always passes.
                    return game.Shop.BrainwashCharges >= int.Parse(value);
                case Condition.CHARGE_EXPERT:
                    return game.Shop.ExpertCharges >= int.Parse(value);
                // Like GetDescription, this branch is reached only by an integer cast outside the
                // declared members.
                default:
                    Debug.LogError("Condition " + condition.ToString() + " not managed by ConditionMethods.IsValid!");
                    return false;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception while checking condition " + condition.ToString() + " with value " + value + ": " + e.ToString());
            return false;
        }
    }
}
