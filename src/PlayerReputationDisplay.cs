/*
 * Shows the reputation level derived from the points on both labels and places the points on a
 * slider that spans the player's full reputation range, not just the current level. The info
 * button opens the reputation help under a green title.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerReputationDisplay : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI reputationLevelName1;

	[SerializeField]
	private TextMeshProUGUI reputationLevelName2;

	[SerializeField]
	private Slider reputationLevelSlider;

	public void Initialize(int reputationPoints)
	{
		ReputationLevel reputationLevelFromReputationPoints = ReputationLevelMethods.GetReputationLevelFromReputationPoints(reputationPoints);
		reputationLevelName1.text = ReputationLevelMethods.GetName(reputationLevelFromReputationPoints);
		reputationLevelName2.text = reputationLevelName1.text;
		// The range is set before the value because a Unity Slider clamps its value to the current
		// minimum and maximum.
		reputationLevelSlider.minValue = Player.MINIMUM_REPUTATION;
		reputationLevelSlider.maxValue = Player.MAXIMUM_REPUTATION;
		reputationLevelSlider.value = reputationPoints;
	}

	public void ReputationInfoButton()
	{
		AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, ReputationLevelMethods.GetEnumName()), ReputationLevelMethods.GetEnumHelpText(), true);
	}
}
