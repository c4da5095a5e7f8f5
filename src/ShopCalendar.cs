/*
 * Displays the in-game day as day-of-week, week-of-month and month numbers, all worked out by
 * Utils from the single Game.Day counter. It draws once in Start and redraws on each OnChangeDay
 * event while the component is enabled. The handler is removed in OnDisable, so a disabled
 * calendar is not redrawn.
 */
using TMPro;
using UnityEngine;

public class ShopCalendar : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI day;
    [SerializeField] private TextMeshProUGUI week;
    [SerializeField] private TextMeshProUGUI month;

    // Start is called before the first frame update
    private void Start()
    {
        ShowCalendar();
    }

    private void OnEnable()
    {
        GameManager.Instance.Game.OnChangeDay += CalendarUpdater;
    }

    private void OnDisable()
    {
        GameManager.Instance.Game.OnChangeDay -= CalendarUpdater;
    }

    private void CalendarUpdater()
    {
        ShowCalendar();
    }

    private void ShowCalendar()
    {
        day.text = Utils.GetDayOfWeekNumber(GameManager.Instance.Game.Day).ToString();
        week.text = Utils.GetWeekOfMonthNumber(GameManager.Instance.Game.Day).ToString();
        month.text = Utils.GetMonthNumber(GameManager.Instance.Game.Day).ToString();
    }
}
