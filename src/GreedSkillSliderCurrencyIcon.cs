/*
 * Sets the label to the currency character, white when the skill value is known and in the
 * unknown-skill color otherwise.
 */
using TMPro;
using UnityEngine;

public class GreedSkillSliderCurrencyIcon : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI currency;

	public void Initialize(bool isSkillValueKnown)
	{
		currency.text = TextService.GetCurrencyCharacter();
		currency.color = (isSkillValueKnown ? (Color32)Color.white : TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR);
	}
}
