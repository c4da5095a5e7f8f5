/*
 * Shows the skill's value followed by the shop bonus, and sets the upgrade button. In the StartDay
 * phase the button shows the increment price and is enabled only when cash covers that price; when
 * the skill cannot be incremented it shows maxReached, disabled. In any other phase it is disabled
 * with the availableAtMorning text.
 */
using TMPro;
using UnityEngine;

public class PlayerSkillDisplay : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI skillValue;

	[SerializeField]
	private TabletButton skillButton;

	public void Initialize(PlayerSkill skill)
	{
		skillValue.text = GameManager.Instance.Game.Player.GetSkillValue(skill).ToString() + "  " + TextService.ColoredValue(GameManager.Instance.Game.Shop.GetPlayerSkillBonus(skill), false, true, true);
		if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
		{
			if (GameManager.Instance.Game.Player.IsSkillIncrementable(skill))
			{
				// Cash exactly equal to the price is enough to enable the button.
				skillButton.Initialize(TextService.GetSkillIncrementPriceText(GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill)), GameManager.Instance.Game.Cash >= GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill));
			}
			else
			{
				skillButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("maxReached"), isEnabled: false);
			}
		}
		else
		{
			skillButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("availableAtMorning"), isEnabled: false);
		}
	}
}
