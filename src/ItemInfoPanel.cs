/*
 * Base class for the tablet's item panels. Initialize stores only the item id, fills in the
 * description and the estimate, fake and pawned stamps, and then calls the subclass's ShowButtons.
 * CurrentItem fetches the item from the shop by id on every read and does not keep a reference to
 * it.
 */
using UnityEngine;
using TMPro;

public abstract class ItemInfoPanel : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI itemDescriptionText;

	[SerializeField]
	private GameObject estimateStamp;

	[SerializeField]
	private GameObject fakeStamp;

	[SerializeField]
	private GameObject pawnedStamp;

	private string currentItemID;

	protected InventoryItem CurrentItem
	{
		get
		{
			return GameManager.Instance.Game.Shop.GetInventoryItem(currentItemID);
		}
	}

	public void Initialize(string inventoryItemID)
	{
		currentItemID = inventoryItemID;
		itemDescriptionText.text = CurrentItem.GetDescription(ItemDescriptionType.FULL);
		estimateStamp.SetActive(CurrentItem.EstimatedByExpert);
		fakeStamp.SetActive(CurrentItem.IdentifiedAsFake);
		pawnedStamp.SetActive(CurrentItem.IsPawned);
		ShowButtons();
	}

	public abstract void ShowButtons();
}
