/*
 * Sets a tablet button's label and its enabled look. Enabled means the enabled label color, a
 * visible shadow and an interactable Button; disabled uses the other label color and hides the
 * shadow.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletButton : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI buttonLabel;

	[SerializeField]
	private GameObject shadow;

	[SerializeField]
	private Color32 enabledButtonLabelColor = Color.white;

	[SerializeField]
	private Color32 disabledButtonLabelColor = Color.white;

	public void Initialize(string labelText, bool isEnabled)
	{
		// An active UILocalization on the label only logs an error; the text below is still
		// written.
		if (buttonLabel.GetComponent<UILocalization>() != null && buttonLabel.GetComponent<UILocalization>().isActiveAndEnabled)
		{
			Debug.LogError("Tentativo di valorizzazione testo da codice con component UILocalization attivo!");
		}
		buttonLabel.text = labelText;
		SetEnabled(isEnabled);
	}

	public void SetEnabled(bool isEnabled)
	{
		buttonLabel.color = (isEnabled ? enabledButtonLabelColor : disabledButtonLabelColor);
		GetComponent<Button>().interactable = isEnabled;
		shadow.SetActive(isEnabled);
	}
}
