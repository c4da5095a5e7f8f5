/*
 * Each public handler opens a generic window for one fixed skill, passing it to the private
 * helper. The helper uses the skill's name in green as the title and the skill's description as
 * the body.
 */
using UnityEngine;

public class SkillValuesTutorialButtons : MonoBehaviour
{
	private void SkillTutorialButton(PlayerSkill skill)
	{
		AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, PlayerSkillMethods.GetName(skill)), PlayerSkillMethods.GetDescription(skill), true);
	}

	public void CompetenceTutorialButton()
	{
		SkillTutorialButton(PlayerSkill.COMPETENCE);
	}

	public void CharismaTutorialButton()
	{
		SkillTutorialButton(PlayerSkill.CHARISMA);
	}

	public void InsightTutorialButton()
	{
		SkillTutorialButton(PlayerSkill.INSIGHT);
	}

	public void LuckTutorialButton()
	{
		SkillTutorialButton(PlayerSkill.LUCK);
	}
}
