using System;
using Localization;
using UnityEngine;

/// <summary>
/// The tip of the day in the newspaper (ids 1 to 25, key "dailyTip{id}"); id -1 is the warning of
/// the lose-game grace period (key "dailyTipGracePeriod").
/// </summary>
[Serializable]
public class ArticleDailyTip
{
    [SerializeField] private int id;

    public ArticleDailyTip(int id)
    {
        this.id = id;
    }

    public string Title { get => LocalizationManager.Instance.GetTextByKey(this.id == NewspaperGeneratorService.LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID ? "warning" : "dailyTipTitle"); }

    public string Description { get => LocalizationManager.Instance.GetTextByKey(this.id == NewspaperGeneratorService.LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID ? "dailyTipGracePeriod" : "dailyTip" + this.id); }
}
