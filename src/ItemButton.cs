/*
 * Paints an item action button's border and icon and sets the interactable flag of its Button. A
 * locked lock button is drawn in red, and every other state is drawn in white. Disabled states
 * keep the same hue at alpha 90 out of 255. Both SetLockButton and SetEnabled write all three
 * settings, so the method called last decides how the button looks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButton : MonoBehaviour
{
	private static readonly Color32 RED_FOR_LOCKED_ICON = new Color32(173, 69, 69, byte.MaxValue);

	private static readonly Color32 RED_FOR_LOCKED_ICON_DISABLED = new Color32(173, 69, 69, 90);

	private static readonly Color32 BUTTON_DISABLED_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 90);

	[SerializeField]
	private Image borderImage;

	[SerializeField]
	private Image iconImage;

	public void SetLockButton(bool isLocked, bool isEnabled)
	{
		if (isLocked)
		{
			borderImage.color = (isEnabled ? RED_FOR_LOCKED_ICON : RED_FOR_LOCKED_ICON_DISABLED);
			iconImage.color = (isEnabled ? RED_FOR_LOCKED_ICON : RED_FOR_LOCKED_ICON_DISABLED);
		}
		else
		{
			borderImage.color = (isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR);
			iconImage.color = (isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR);
		}
		// This needs a Button component on the same GameObject.
		GetComponent<Button>().interactable = isEnabled;
	}

	public void SetEnabled(bool isEnabled)
	{
		borderImage.color = (isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR);
		iconImage.color = (isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR);
		GetComponent<Button>().interactable = isEnabled;
	}
}
