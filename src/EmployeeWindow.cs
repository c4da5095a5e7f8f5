/*
 * One confirmation window covers two actions on an employee: stopping their running task or firing
 * them, chosen by the isTaskRunning flag passed to Initialize. That flag picks the description
 * text, whether the OK press plays its sound, and which action EmployeeButton carries out.
 */
using Localization;
using UnityEngine;

public class EmployeeWindow : MonoBehaviour
{
    private TabletEmployeesSection caller;
    private Employee employee;
    private bool isTaskRunning;

    public void Initialize(TabletEmployeesSection caller, Employee employee, bool isTaskRunning)
    {
        this.caller = caller;
        this.employee = employee;
        this.isTaskRunning = isTaskRunning;

        var description = this.isTaskRunning
            ? LocalizationManager.Instance.GetTextByKey("uSureStopTask")
            : LocalizationManager.Instance.GetTextByKey("uSureFireEmployee");

        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
            description, "EmployeeButton", this.isTaskRunning);

        SoundManager.Instance.PlayAlertSound();
    }

    public void EmployeeButton()
    {
        if (isTaskRunning)
        {
            GameManager.Instance.Game.Shop.GetInventoryItemTaskedByEmployee(employee.Id).RemoveTask();
        }
        else
        {
            GameManager.Instance.Game.FireEmployee(employee);

            SoundManager.Instance.PlayFireEmployeeSound();
        }

        // After a task is stopped, the section is reinitialized with the same employee. After a
        // firing it gets null, because the employee has just been fired.
        caller.Initialize(isTaskRunning ? employee : null);
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
