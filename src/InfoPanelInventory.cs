/*
 * Inventory variant of the item info panel: while the item has a task it shows a running-task
 * slider, otherwise a row of action buttons enabled by game phase, item flags and available staff.
 * Handlers toggle the lock or open the trash, scan or begin-task windows, passing this panel and
 * the item. ItemsJustChanged and ShowItems forward to the parent TabletCanvas and
 * TabletItemsSection. CurrentItem is looked up again on each access, so every check reads the
 * shop's current item.
 */
using UnityEngine;

public class InfoPanelInventory : ItemInfoPanel
{
	[SerializeField]
	private GameObject buttonsBlock;

	[SerializeField]
	private ItemButton lockButton;

	[SerializeField]
	private ItemButton estimateButton;

	[SerializeField]
	private ItemButton repairButton;

	[SerializeField]
	private ItemButton forgeButton;

	[SerializeField]
	private ItemButton trashButton;

	[SerializeField]
	private GameObject sliderBlock;

	public override void ShowButtons()
	{
		// The slider block and the buttons block are switched as a pair, so only one of them is
		// visible.
		if (CurrentItem.HasTask)
		{
			ShowTaskSlider();
		}
		else
		{
			ShowItemButtons();
		}
	}

	private void ShowTaskSlider()
	{
		buttonsBlock.SetActive(false);
		sliderBlock.SetActive(true);
		sliderBlock.GetComponent<RunningTask>().Initialize(CurrentItem.Task);
	}

	private void ShowItemButtons()
	{
		buttonsBlock.SetActive(true);
		sliderBlock.SetActive(false);
		// The lock state is always drawn, but the lock can be toggled only in the StartDay phase.
		lockButton.SetLockButton(CurrentItem.Locked, GameManager.Instance.Game.GamePhase == GamePhase.StartDay);
		// Estimate, repair and forge each require StartDay, an item condition and an available
		// employee of the matching type; a null result from the lookup disables the button.
		estimateButton.SetEnabled(GameManager.Instance.Game.GamePhase == GamePhase.StartDay && !CurrentItem.EstimatedByExpert && GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.EXPERT) != null);
		repairButton.SetEnabled(GameManager.Instance.Game.GamePhase == GamePhase.StartDay && CurrentItem.CanBeRepaired && GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.RESTORER) != null);
		forgeButton.SetEnabled(GameManager.Instance.Game.GamePhase == GamePhase.StartDay && CurrentItem.CanBeForged && GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.FORGER) != null);
		// Whether the item can be trashed is decided by the parent TabletCanvas.
		trashButton.SetEnabled(GetComponentInParent<TabletCanvas>().IsItemTrashable(CurrentItem));
	}

	public void ScanItemButton()
	{
		GetComponentInParent<TabletCanvas>().InitializeScanItemFromInventory(CurrentItem);
	}

	public void LockButton()
	{
		// The flag is flipped on the shop's item before the button is repainted and the sound is
		// chosen, so both reflect the new state.
		CurrentItem.Locked = !CurrentItem.Locked;
		lockButton.SetLockButton(CurrentItem.Locked, GameManager.Instance.Game.GamePhase == GamePhase.StartDay);
		if (CurrentItem.Locked)
		{
			SoundManager.Instance.PlayLockSound();
		}
		else
		{
			SoundManager.Instance.PlayUnlockSound();
		}
		ItemsJustChanged();
	}

	public void TrashButton()
	{
		AllWindowsCanvas.Instance.ShowTrashItemWindow(this, CurrentItem.Id);
	}

	public void EstimateButton()
	{
		TaskButton(EmployeeType.EXPERT);
	}

	public void RepairButton()
	{
		TaskButton(EmployeeType.RESTORER);
	}

	public void ForgeButton()
	{
		TaskButton(EmployeeType.FORGER);
	}

	private void TaskButton(EmployeeType employeeType)
	{
		// The task is created for this item and employee type, then handed to the begin-task
		// window together with this panel.
		InventoryItemTask task = GameManager.Instance.Game.CreateTask(CurrentItem.Id, employeeType);
		AllWindowsCanvas.Instance.ShowBeginTaskWindow(this, task);
	}

	public void ItemsJustChanged()
	{
		GetComponentInParent<TabletCanvas>().InventoryChanged();
	}

	public void ShowItems(string inventoryItemID)
	{
		GetComponentInParent<TabletItemsSection>().ShowItems(inventoryItemID);
	}
}
