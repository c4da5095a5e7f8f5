/*
 * Shows the border on the selected button and makes it non-interactable, so it cannot be pressed
 * again while it is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableButton : MonoBehaviour
{
	[SerializeField]
	private GameObject buttonBorder;

	public void SetSelected(bool isSelected)
	{
		buttonBorder.SetActive(isSelected);
		GetComponent<Button>().interactable = !isSelected;
	}
}
