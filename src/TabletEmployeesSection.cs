/*
 * Tablet page that shows one hired employee at a time: image, name, job, details, any running
 * task, and a button labeled stop task or fire depending on that task. With no employees it shows
 * only the nothingToShow text and disables both arrows. ShowEmployee sets currentEmployee and
 * isTaskRunning, and the button handlers read them later. The arrows step through Shop.Employees
 * starting from the current employee's index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class TabletEmployeesSection : MonoBehaviour
{
	[SerializeField]
	private Image employeeImage;

	[SerializeField]
	private TextMeshProUGUI employeeName;

	[SerializeField]
	private TextMeshProUGUI employeeJob;

	[SerializeField]
	private TextMeshProUGUI employeeDetails;

	[SerializeField]
	private GameObject runningTaskBlock;

	[SerializeField]
	private TabletButton employeeButton;

	[SerializeField]
	private Button nextEmployeeButton;

	[SerializeField]
	private Button prevEmployeeButton;

	[SerializeField]
	private GameObject employeeInfoBlock;

	[SerializeField]
	private GameObject noEmployeesTextBlock;

	private Employee currentEmployee;

	private bool isTaskRunning;

	public void Initialize(Employee employee = null)
	{
		// The info block, the image and the empty-state text all switch on HasEmployee.
		employeeInfoBlock.SetActive(GameManager.Instance.Game.Shop.HasEmployee);
		employeeImage.gameObject.SetActive(GameManager.Instance.Game.Shop.HasEmployee);
		noEmployeesTextBlock.SetActive(!GameManager.Instance.Game.Shop.HasEmployee);
		if (!GameManager.Instance.Game.Shop.HasEmployee)
		{
			noEmployeesTextBlock.GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetTextByKey("nothingToShow").ToUpper();
			nextEmployeeButton.interactable = false;
			prevEmployeeButton.interactable = false;
			return;
		}
		// When no employee is passed, the first one in the shop's list is shown.
		currentEmployee = employee ?? GameManager.Instance.Game.Shop.Employees[0];
		ShowEmployee();
	}

	private void ShowEmployee()
	{
		employeeImage.sprite = AssetBundleManager.Instance.GetEmployeeFullImage(currentEmployee.Type, currentEmployee.Level);
		employeeName.text = currentEmployee.Generality.GetFullName();
		employeeJob.text = EmployeeTypeMethods.GetName(currentEmployee.Type);
		employeeDetails.text = EmployeeTypeMethods.GetDetails(currentEmployee.Type, currentEmployee.Level, "");
		InventoryItemTask taskByEmployee = GameManager.Instance.Game.Shop.GetTaskByEmployee(currentEmployee.Id);
		// The flag is kept so that EmployeeButton passes the same task state that chose the button
		// label.
		isTaskRunning = taskByEmployee != null;
		runningTaskBlock.SetActive(isTaskRunning);
		if (isTaskRunning)
		{
			runningTaskBlock.GetComponent<RunningTask>().Initialize(taskByEmployee);
		}
		employeeButton.Initialize(isTaskRunning ? LocalizationManager.Instance.GetTextByKey("tabletEmpStopTask") : LocalizationManager.Instance.GetTextByKey("tabletEmpFire"), isEnabled: true);
		// Next is enabled only while another filled slot follows; with 3 filled slots, for
		// example, it is enabled at index 1 and disabled at index 2.
		nextEmployeeButton.interactable = GetCurrentEmployeeIndex() + 1 < GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots;
		prevEmployeeButton.interactable = GetCurrentEmployeeIndex() > 0;
	}

	private int GetCurrentEmployeeIndex()
	{
		// The index is found by looking up the employee reference and is recomputed on every call.
		return GameManager.Instance.Game.Shop.Employees.IndexOf(currentEmployee);
	}

	public void EmployeeButton()
	{
		AllWindowsCanvas.Instance.ShowEmployeeWindow(this, currentEmployee, isTaskRunning);
	}

	public void InfoButton()
	{
		AllWindowsCanvas.Instance.ShowGenericWindow(EmployeeTypeMethods.GetName(currentEmployee.Type), EmployeeTypeMethods.GetDescription(currentEmployee.Type), false);
		SoundManager.Instance.PlayPopupSound();
	}

	public void ShowOtherEmployee(bool showNext)
	{
		// There is no bounds check here; the range depends on the arrow states that ShowEmployee
		// sets.
		currentEmployee = GameManager.Instance.Game.Shop.Employees[showNext ? (GetCurrentEmployeeIndex() + 1) : (GetCurrentEmployeeIndex() - 1)];
		ShowEmployee();
		SoundManager.Instance.PlayLeftRightArrowButtonSound();
	}
}
