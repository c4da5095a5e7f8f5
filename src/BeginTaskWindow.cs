/*
 * Asks the player to confirm an employee task on an inventory item, and enables OK only when the
 * task cost is no more than current cash. Confirming adds the task to the game, reinitializes the
 * caller's info panel for the task's item and flags its items as changed, in that order, then
 * closes the window.
 */
using Localization;
using UnityEngine;


public class BeginTaskWindow : MonoBehaviour
{
    private InfoPanelInventory caller;
    private InventoryItemTask task;

    public void Initialize(InfoPanelInventory caller, InventoryItemTask task)
    {
        this.caller = caller;
        this.task = task;

        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            LocalizationManager.Instance.GetTextByKey("employeeTaskRequested"),
            TextService.RequestedTaskDescription(GameManager.Instance.Game.Shop.GetEmployee(this.task.EmployeeId),
                this.task), "TaskButton", false, task.Cost <= GameManager.Instance.Game.Cash);

        SoundManager.Instance.PlayAlertSound();
    }

    public void TaskButton()
    {
        GameManager.Instance.Game.AddTask(task);
        caller.Initialize(task.InventoryItemId);
        caller.ItemsJustChanged();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();

        SoundManager.Instance.PlayBeginTaskSound();
    }
}
