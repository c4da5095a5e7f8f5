/*
 * Displays an employee's level as toggles filled up to that level, together with the localized
 * weekly cost; level 2, for example, fills the first two toggles and leaves the third off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeExpCostBlock : MonoBehaviour
{
	[SerializeField]
	private Toggle toggleLevel1;

	[SerializeField]
	private Toggle toggleLevel2;

	[SerializeField]
	private Toggle toggleLevel3;

	[SerializeField]
	private TextMeshProUGUI employeeCost;

	public void Initialize(Employee employee)
	{
		toggleLevel1.isOn = employee.Level >= 1;
		toggleLevel2.isOn = employee.Level >= 2;
		toggleLevel3.isOn = employee.Level == 3;
		employeeCost.text = Localization.LocalizationManager.Instance.GetLocalizedStringForCurrency(employee.WeeklyCost);
	}
}
