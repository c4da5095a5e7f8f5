/*
 * Shows starting skill points from 0 to 3 as filled toggles; 2, for example, lights the first two.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStartingSkillDisplay : MonoBehaviour
{
	[SerializeField]
	private Toggle toggleSkillPoint1;

	[SerializeField]
	private Toggle toggleSkillPoint2;

	[SerializeField]
	private Toggle toggleSkillPoint3;

	private const int MINIMUM_SKILL_POINTS = 0;

	private const int MAXIMUM_SKILL_POINTS = 3;

	public void Initialize(int skillPoints)
	{
		// A value outside 0 to 3 logs an error and returns, leaving the toggles as they were.
		if (skillPoints < MINIMUM_SKILL_POINTS || skillPoints > MAXIMUM_SKILL_POINTS)
		{
			Debug.LogError("Skill points dell'avatar al di fuori del range di accettazione! Controllare il DB");
			return;
		}
		toggleSkillPoint1.isOn = skillPoints >= 1;
		toggleSkillPoint2.isOn = skillPoints >= 2;
		toggleSkillPoint3.isOn = skillPoints == 3;
	}
}
