/// <summary>
/// Opens a generic window with the info text for the stamp; the integer is cast to StampType.
/// </summary>
public class ItemStamp : UnityEngine.MonoBehaviour
{
	public void InfoButton(int stampType)
	{
		AllWindowsCanvas.Instance.ShowGenericWindow("", TextService.GetStampInfoDescriptio((StampType)stampType), true);
	}
}
