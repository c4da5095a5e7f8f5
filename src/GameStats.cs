/*
 * Keeps four PeriodStats buckets (day, week, month and whole game), and each public recording
 * method passes a small lambda to Record, which applies that same update to all four buckets. Cash
 * methods add to running totals of money paid or earned, counter methods raise counts, and
 * SellItem also adds the sale's profit. EndDayResetStats replaces buckets with empty ones, while
 * the text methods each format one bucket through StatsText with localized labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Localization;

/// <summary>
/// The game's statistics, kept four times over: for the current day, week (7 days), month (28 days) and the whole
/// game. Every record goes into all four; CompleteEndDay clears the periods that have just ended.
/// </summary>
[Serializable]
public class GameStats
{
    /// <summary>
    /// Plain field holder marked Serializable, so Unity can serialize its public fields inside the
    /// four SerializeField buckets.
    /// </summary>
    [Serializable]
    private class PeriodStats
    {
        /// <summary>
        /// Paid amounts are stored as positive sums; StatsText negates them only for display.
        /// </summary>
        public long paidForItems, paidForShop, paidForSkills, paidForEncounters, paidForBank;
        public long earnedFromItems, earnedFromShop, earnedFromEncounters, earnedFromBank;
        /// <summary>
        /// Earned minus paid over the items sold.
        /// </summary>
        public long itemsProfit;
        public int people, deals, noDeals, itemsPurchased, itemsSold;
        public int employeesHired, employeesFired, tasksCompleted, expertQuickEstimates, brainwasherBrainwashes, auctions;
    }

    [SerializeField] private PeriodStats daily = new PeriodStats();
    [SerializeField] private PeriodStats weekly = new PeriodStats();
    [SerializeField] private PeriodStats monthly = new PeriodStats();
    [SerializeField] private PeriodStats overall = new PeriodStats();

    /// <summary>
    /// For example, PayForItem(500) passes a lambda that adds 500, and it runs once on daily,
    /// weekly, monthly and overall, so the four totals move together.
    /// </summary>
    private void Record(Action<PeriodStats> record)
    {
        record(this.daily);
        record(this.weekly);
        record(this.monthly);
        record(this.overall);
    }

    #region Cash

    public void PayForItem(long amount)
    {
        // The amount is not checked, so a negative amount lowers the total.
        Record(s => s.paidForItems += amount);
    }

    public void PayForShop(long amount)
    {
        Record(s => s.paidForShop += amount);
    }

    public void PayForSkill(long amount)
    {
        Record(s => s.paidForSkills += amount);
    }

    public void PayForEncounters(long amount)
    {
        Record(s => s.paidForEncounters += amount);
    }

    public void PayForBank(long amount)
    {
        Record(s => s.paidForBank += amount);
    }

    public void EarnFromItem(long amount)
    {
        Record(s => s.earnedFromItems += amount);
    }

    public void EarnFromShop(long amount)
    {
        Record(s => s.earnedFromShop += amount);
    }

    public void EarnFromEncounters(long amount)
    {
        Record(s => s.earnedFromEncounters += amount);
    }

    public void EarnFromBank(long amount)
    {
        Record(s => s.earnedFromBank += amount);
    }

    #endregion

    #region Counters

    public void PurchaseItem(InventoryItem inventoryItem)
    {
        Record(s => s.itemsPurchased++);
    }

    /// <summary>
    /// Called once the item's Earned is set.
    /// </summary>
    public void SellItem(InventoryItem inventoryItem)
    {
        // Profit example: Paid 300 and Earned 450 add 150; a sale below cost subtracts from
        // itemsProfit.
        Record(s => { s.itemsSold++; s.itemsProfit += inventoryItem.Earned - inventoryItem.Paid; });
    }

    public void HireEmployee()
    {
        Record(s => s.employeesHired++);
    }

    public void FireEmployee()
    {
        Record(s => s.employeesFired++);
    }

    public void TaskCompleted()
    {
        Record(s => s.tasksCompleted++);
    }

    public void IncrementPeople(int people)
    {
        // Adds the given number of people, not just one.
        Record(s => s.people += people);
    }

    public void IncrementDeals()
    {
        Record(s => s.deals++);
    }

    public void IncrementNoDeals()
    {
        Record(s => s.noDeals++);
    }

    public void IncrementBrainwasherBrainwash(int number)
    {
        Record(s => s.brainwasherBrainwashes += number);
    }

    public void IncrementExpertQuickEstimate(int number)
    {
        Record(s => s.expertQuickEstimates += number);
    }

    public void AuctionCompleted(AuctionType auctionType)
    {
        Record(s => s.auctions++);
    }

    /// <summary>
    /// At the end of a day its stats start again, and so do the week's and the month's on their last day.
    /// </summary>
    public void EndDayResetStats(int day)
    {
        // Replacing the bucket with a new object resets every field of the period at once.
        this.daily = new PeriodStats();
        // Weekly and monthly buckets keep accumulating across days until Utils reports the given
        // day as the last of its week or month; overall is never reset.
        if (Utils.IsLastDayOfWeek(day))
            this.weekly = new PeriodStats();
        if (Utils.IsLastDayOfMonth(day))
            this.monthly = new PeriodStats();
    }

    #endregion

    #region Texts

    public string DailyStatsText()
    {
        // Each text method formats one bucket, so the daily text shows only what was recorded
        // since the last reset.
        return StatsText(this.daily);
    }

    public string WeeklyStatsText()
    {
        return StatsText(this.weekly);
    }

    public string MonthlyStatsText()
    {
        return StatsText(this.monthly);
    }

    public string GameStatsText()
    {
        return StatsText(this.overall);
    }

    /// <summary>
    /// One "label: value" line per stat; money earned shows as a positive (green) value, money paid as negative (red),
    /// and the balance is everything earned minus everything paid.
    /// </summary>
    private static string StatsText(PeriodStats s)
    {
        // Example: 1000 earned and 700 paid over the five paid fields give a statsBalance of 300.
        long paid = s.paidForItems + s.paidForShop + s.paidForSkills + s.paidForEncounters + s.paidForBank;
        long earned = s.earnedFromItems + s.earnedFromShop + s.earnedFromEncounters + s.earnedFromBank;
        // Lines appear in this fixed order and are joined by newlines, with no trailing newline.
        return string.Join("\n", new List<string>
        {
            Line("statsPeople", s.people), Line("statsDeals", s.deals), Line("statsNoDeals", s.noDeals),
            Line("statsItemsPurchased", s.itemsPurchased), Line("statsItemsSold", s.itemsSold), Money("statsItemsProfit", s.itemsProfit),
            Money("statsEarnedFromItems", s.earnedFromItems), Money("statsEarnedFromShop", s.earnedFromShop),
            Money("statsEarnedFromEncounters", s.earnedFromEncounters), Money("statsEarnedFromBank", s.earnedFromBank),
            Money("statsPaidForItems", -s.paidForItems), Money("statsPaidForShop", -s.paidForShop), Money("statsPaidForSkills", -s.paidForSkills),
            Money("statsPaidForEncounters", -s.paidForEncounters), Money("statsPaidForBank", -s.paidForBank),
            Money("statsBalance", earned - paid),
            Line("statsEmployeesHired", s.employeesHired), Line("statsEmployeesFired", s.employeesFired), Line("statsTasksCompleted", s.tasksCompleted),
            Line("statsExpertQuickEstimates", s.expertQuickEstimates), Line("statsBrainwasherBrainwashes", s.brainwasherBrainwashes), Line("statsAuctions", s.auctions)
        });
    }

    private static string Line(string key, long value)
    {
        // Int counters widen to long here; the number is localized without color.
        return TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey(key)), LocalizationManager.Instance.GetLocalizedStringForNumber(value));
    }

    private static string Money(string key, long value)
    {
        // Money differs from Line only in passing the value through TextService.ColoredValue, so
        // the sign of the value decides how it shows; this is why paid amounts are negated above.
        return TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey(key)), TextService.ColoredValue(value, true, false, true));
    }

    #endregion
}
