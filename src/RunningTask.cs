/*
 * Shows the progress of a task. Both icons get the sprite for the task type. The slider maximum is
 * the task duration for that type, employee level and item, and the slider value is the time
 * already spent. Both labels show the days left.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RunningTask : MonoBehaviour
{
	[SerializeField]
	private Image leftIcon;

	[SerializeField]
	private Image rightIcon;

	[SerializeField]
	private Slider taskSlider;

	[SerializeField]
	private TextMeshProUGUI sliderLabel1;

	[SerializeField]
	private TextMeshProUGUI sliderLabel2;

	[SerializeField]
	private Sprite repairIcon;

	[SerializeField]
	private Sprite examineIcon;

	[SerializeField]
	private Sprite forgeIcon;

	[SerializeField]
	private Sprite pawnIcon;

	public void Initialize(InventoryItemTask task)
	{
		Employee employee = GameManager.Instance.Game.Shop.GetEmployee(task.EmployeeId);
		Item item = GameManager.Instance.Game.Shop.GetInventoryItem(task.InventoryItemId).Item;
		leftIcon.sprite = GetTaskIcon(task.Type);
		rightIcon.sprite = leftIcon.sprite;
		// When no employee is found for the task, level 0 is passed.
		taskSlider.maxValue = InventoryItemTaskTypeMethods.GetTaskDuration(task.Type, employee?.Level ?? 0, item);
		// The value is elapsed time, maximum minus remaining life: a duration of 5 with Life 2
		// gives 3, so the bar is 60% full.
		taskSlider.value = taskSlider.maxValue - (float)task.Life;
		sliderLabel1.text = TextService.DaysLeft(task.Life);
		sliderLabel2.text = sliderLabel1.text;
	}

	private Sprite GetTaskIcon(InventoryItemTaskType taskType)
	{
		switch (taskType)
		{
			case InventoryItemTaskType.ESTIMATE:
			case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
				return examineIcon;
			case InventoryItemTaskType.RESTORE:
				return repairIcon;
			case InventoryItemTaskType.FORGE:
				return forgeIcon;
			case InventoryItemTaskType.PAWN_RETURN:
			case InventoryItemTaskType.PAWN_ESCAPE:
				return pawnIcon;
			// Any task type not listed logs an error and returns null, which clears both icons.
			default:
				Debug.LogError("Richiesta icona per professione non compatibile: " + taskType.ToString());
				return null;
		}
	}
}
