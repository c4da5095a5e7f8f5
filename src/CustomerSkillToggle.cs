/*
 * Shows one customer skill as a tinted icon plus one marker chosen by Initialize: a check, a
 * cross, or an unknown-value label whose text Start fills once. The unknown sentinel selects the
 * label and the unknown tint; any other value is read as a boolean and gets a white icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomerSkillToggle : MonoBehaviour
{
	[SerializeField]
	private Image skillIcon;

	[SerializeField]
	private GameObject checkV;

	[SerializeField]
	private GameObject checkX;

	[SerializeField]
	private GameObject unknownValue;

	private void Start()
	{
		unknownValue.GetComponent<TextMeshProUGUI>().text = TextService.UnkownValue();
	}

	public void Initialize(int skillValue)
	{
		skillIcon.color = ((skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE) ? TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR : (Color32)Color.white);
		// The check and the cross both exclude the sentinel, so at most one of them is active, and
		// neither is active while the unknown label shows.
		checkV.SetActive(skillValue != TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE && Utils.BoolFromInt(skillValue));
		checkX.SetActive(skillValue != TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE && !Utils.BoolFromInt(skillValue));
		unknownValue.SetActive(skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE);
	}
}
