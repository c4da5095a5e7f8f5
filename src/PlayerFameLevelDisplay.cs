using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerFameLevelDisplay : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI fameLevelName1;

	[SerializeField]
	private TextMeshProUGUI fameLevelName2;

	[SerializeField]
	private Slider fameLevelSlider;

	public void Initialize()
	{
		fameLevelName1.text = FameLevelMethods.GetName(GameManager.Instance.Game.FameLevel);
		fameLevelName2.text = fameLevelName1.text;
		// At GRANDMASTER there is no next level, so the bar uses the maximum fame points as its upper
		// bound.
		int upperBoundPoints = ((GameManager.Instance.Game.FameLevel != FameLevel.GRANDMASTER) ? FameLevelMethods.GetMinimumPointsForLevel(GameManager.Instance.Game.FameLevel + 1) : FameLevelMethods.MAXIMUM_FAME_POINTS);
		// The bar spans only the current level's points, e.g. from that level's minimum up to the
		// next level's minimum.
		fameLevelSlider.minValue = FameLevelMethods.GetMinimumPointsForLevel(GameManager.Instance.Game.FameLevel);
		fameLevelSlider.maxValue = upperBoundPoints;
		fameLevelSlider.value = GameManager.Instance.Game.FamePoints;
	}
}
