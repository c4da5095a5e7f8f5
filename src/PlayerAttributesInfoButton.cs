/// <summary>
/// Opens a generic window titled with the capitalized characterAttributes text, showing the
/// character attributes help.
/// </summary>
public class PlayerAttributesInfoButton : UnityEngine.MonoBehaviour
{
	public void InfoButton()
	{
		AllWindowsCanvas.Instance.ShowGenericWindow(TextService.Capitalize(Localization.LocalizationManager.Instance.GetTextByKey("characterAttributes")), TextService.GetCharacterAttributesHelp(), true);
	}
}
