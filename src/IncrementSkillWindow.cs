/*
 * Confirms spending incrementCost to raise a player skill by one, with the skill name and the
 * localized cost placed into the confirm text. Game.IncrementPlayerSkillByOne reports whether the
 * raise reached a new rank.
 */
using System.Collections.Generic;
using Localization;
using UnityEngine;

public class IncrementSkillWindow : MonoBehaviour
{
    private TabletPlayerSection caller;
    private PlayerSkill skill;

    public void Initialize(TabletPlayerSection caller, PlayerSkill skill, int incrementCost)
    {
        this.caller = caller;
        this.skill = skill;

        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            LocalizationManager.Instance.GetTextByKey("tabletPlayerSkillIncrement"),
            TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("uSureSkillIncrement"),
                new KeyValuePair<string, string>("skill", PlayerSkillMethods.GetName(skill)),
                new KeyValuePair<string, string>("incrementCost", LocalizationManager.Instance.GetLocalizedStringForCurrency(incrementCost))),
            "IncrementSkill", false);

        SoundManager.Instance.PlayAlertSound();
    }

    public void IncrementSkill()
    {
        var isNewRank = GameManager.Instance.Game.IncrementPlayerSkillByOne(skill);

        // The player section is reinitialized in both outcomes, before the rank check.
        caller.Initialize();

        // A new rank shows a congratulations window with the level-up sound instead of closing.
        // Otherwise the window closes and the skill purchase sound plays.
        if (isNewRank)
        {
            GetComponentInParent<AllWindowsCanvas>().ShowGenericWindow(
                LocalizationManager.Instance.GetTextByKey("congratulations"),
                LocalizationManager.Instance.GetTextByKey("nextLevelReached"), false);
            SoundManager.Instance.PlayLevelUpSound();
        }
        else
        {
            GetComponentInParent<AllWindowsCanvas>().CloseButton();
            SoundManager.Instance.PlayBuySkillSound();
        }
    }
}
