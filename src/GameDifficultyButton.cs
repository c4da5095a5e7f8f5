/*
 * Marks a difficulty button as selected or not by swapping the two serialized colors between
 * background and label, so the label always takes the color the background is not using.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameDifficultyButton : MonoBehaviour
{
	[SerializeField]
	private Color32 selectedBackgroundColor = Color.white;

	[SerializeField]
	private Color32 unselectedBackgroundColor = Color.white;

	[SerializeField]
	private Image background;

	[SerializeField]
	private TextMeshProUGUI buttonLabel;

	public void SetButton(bool isSelected)
	{
		background.color = (isSelected ? selectedBackgroundColor : unselectedBackgroundColor);
		buttonLabel.color = (isSelected ? unselectedBackgroundColor : selectedBackgroundColor);
	}
}
