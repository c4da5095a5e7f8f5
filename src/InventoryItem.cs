using System;
using System.Collections.Generic;
using UnityEngine;
using Localization;

/// <summary>
/// An item as the shop holds it (or a customer offers it): what was paid and earned, what the player knows of its price
/// and whether it is fake, the lock that keeps it from buyers, and the task running on it.
/// </summary>
[Serializable]
public class InventoryItem
{
    /// <summary>
    /// The estimate is off by up to this share per competence point under MAXIMUM_ESTIMATE_COMPETENCE, either way:
    /// competence 4 gives ±30%, 10 or more the exact price.
    /// </summary>
    private const float ESTIMATE_DEVIATION_PER_COMPETENCE = 0.05f;
    private const int MAXIMUM_ESTIMATE_COMPETENCE = 10;
    /// <summary>
    /// At an auction the item is seen only from afar, so the estimate is off by half as much again.
    /// </summary>
    private const float AUCTION_ESTIMATE_DEVIATION_MODIFIER = 1.5f;
    /// <summary>
    /// Each insight point gives this chance of seeing that an item is fake.
    /// </summary>
    private const float CHECK_FAKE_PROBABILITY_PER_INSIGHT = 0.1f;

    /// <summary>
    /// A fresh GUID from the field initializer, replaced by the saved one when a game is loaded (as in Employee).
    /// </summary>
    [SerializeField] private string id = System.Guid.NewGuid().ToString("D");
    [SerializeField] private Item item;
    [SerializeField] private long paid;
    [SerializeField] private long earned;
    [SerializeField] private long estimatedPrice;
    [SerializeField] private long previousEstimatedPrice;
    [SerializeField] private bool estimatedByExpert;
    [SerializeField] private bool identifiedAsFake;
    [SerializeField] private bool quickEstimateUsed;
    [SerializeField] private bool locked;
    [SerializeField] private InventoryItemTask task;

    public InventoryItem(Item item)
    {
        this.item = item;
    }

    public string Id { get => this.id; }
    public Item Item { get => this.item; }
    public long Paid { get => this.paid; set => this.paid = value; }
    public long Earned { get => this.earned; set => this.earned = value; }
    /// <summary>
    /// 0 until the player has an estimate.
    /// </summary>
    public long EstimatedPrice { get => this.estimatedPrice; }
    public long PreviousEstimatedPrice { get => this.previousEstimatedPrice; }
    public bool EstimatedByExpert { get => this.estimatedByExpert; }
    public bool IdentifiedAsFake { get => this.identifiedAsFake; }
    public bool QuickEstimateUsed { get => this.quickEstimateUsed; }
    public bool Locked { get => this.locked; set => this.locked = value; }
    public InventoryItemTask Task { get => this.task; }

    /// <summary>
    /// A loaded save restores a missing task as an empty object, so a task counts only with its item id.
    /// </summary>
    public bool HasTask => this.task != null && !string.IsNullOrEmpty(this.task.InventoryItemId);
    public bool IsPawned => this.HasTask && (this.task.Type == InventoryItemTaskType.PAWN_RETURN || this.task.Type == InventoryItemTaskType.PAWN_ESCAPE);
    public bool CanBeRepaired => !this.IsPawned && this.item.ItemCondition < ItemCondition.VERY_GOOD;
    /// <summary>
    /// Only an item the player knows to be fake can be forged, so that it no longer shows as one.
    /// </summary>
    public bool CanBeForged => !this.IsPawned && this.identifiedAsFake;

    #region Estimates

    /// <summary>
    /// The player's own estimate: the final price moved at random by the deviation the competence allows.
    /// </summary>
    public void Estimate(int competence, bool isAuction)
    {
        this.estimatedPrice = GetEstimate(competence, isAuction);
    }

    private long GetEstimate(int competence, bool isAuction)
    {
        float deviation = Mathf.Max(0, MAXIMUM_ESTIMATE_COMPETENCE - competence) * ESTIMATE_DEVIATION_PER_COMPETENCE * (isAuction ? AUCTION_ESTIMATE_DEVIATION_MODIFIER : 1f);
        return Math.Max(1, Utils.GetPriceRoundedByIncrement(Convert.ToInt64(Math.Round(this.item.FinalPrice * (double)UnityEngine.Random.Range(1 - deviation, 1 + deviation))), true));
    }

    /// <summary>
    /// The expert's estimate is the exact price, and an expert always sees a fake.
    /// </summary>
    public void ExpertEstimate()
    {
        this.estimatedPrice = this.item.FinalPrice;
        this.estimatedByExpert = true;
        this.identifiedAsFake = this.item.Fake;
    }

    /// <summary>
    /// An expert's quick look, once per item: an estimate at the expert's quick competence, keeping the previous one
    /// to compare, and a chance of seeing a fake. It fails when it cannot tell more than is known (already used or
    /// estimated by an expert).
    /// </summary>
    public bool QuickEstimate()
    {
        if (this.quickEstimateUsed || this.estimatedByExpert)
            return false;

        this.quickEstimateUsed = true;
        this.previousEstimatedPrice = this.estimatedPrice;
        this.estimatedPrice = GetEstimate(EmployeeTypeMethods.EXPERT_QUICK_ESTIMATE_COMPETENCE, false);
        if (this.item.Fake && EmployeeTypeMethods.ExpertQuickEstimateCheckFake())
            this.identifiedAsFake = true;
        return true;
    }

    /// <summary>
    /// Only a fake can be seen as one; the chance grows with insight.
    /// </summary>
    public void CheckFake(int insight)
    {
        if (this.item.Fake && Utils.ProbabilityCheck(insight * CHECK_FAKE_PROBABILITY_PER_INSIGHT))
            this.identifiedAsFake = true;
    }

    /// <summary>
    /// A buyer found out that the item is fake: the player knows it now, and the price he knows is cut as Trade
    /// reprices a detected fake (an unknown price stays unknown).
    /// </summary>
    public void IdentifyAsFakeByBuyer()
    {
        this.identifiedAsFake = true;
        this.estimatedPrice = Trade.GetFakeDiscountedPrice(this.estimatedPrice);
    }

    #endregion

    /// <summary>
    /// Moves the condition by delta, within TERRIBLE..VERY_GOOD. A price already known follows the new condition: an
    /// expert's stays exact, the player's is estimated again with the given competence.
    /// </summary>
    public void ChangeItemCondition(int delta, int competence)
    {
        this.item.ItemCondition = (ItemCondition)Mathf.Clamp((int)this.item.ItemCondition + delta, (int)ItemCondition.TERRIBLE, (int)ItemCondition.VERY_GOOD);
        if (this.estimatedByExpert)
            this.estimatedPrice = this.item.FinalPrice;
        else if (this.estimatedPrice > 0)
            Estimate(competence, false);
    }

    #region Tasks

    /// <summary>
    /// The task the employee would do on this item, with its cost and duration; it starts only once given to AddTask.
    /// An expert may find a treasure (decided now, shown when the estimate ends).
    /// </summary>
    public InventoryItemTask CreateEmployeeTask(Employee employee)
    {
        InventoryItemTaskType type;
        long cost;
        switch (employee.Type)
        {
            case EmployeeType.EXPERT:
                type = employee.Type.CheckForTreasure(employee.Level) ? InventoryItemTaskType.ESTIMATE_WITH_TREASURE : InventoryItemTaskType.ESTIMATE;
                cost = employee.Type.GetEmployeeTaskCost(this.item);
                break;
            case EmployeeType.RESTORER:
                type = InventoryItemTaskType.RESTORE;
                cost = employee.Type.GetEmployeeTaskCost(this.item);
                break;
            case EmployeeType.FORGER:
                type = InventoryItemTaskType.FORGE;
                cost = Convert.ToInt64(Math.Round(this.item.FinalPrice * (double)EmployeeTypeMethods.FORGE_COST_PERCENTAGE));
                break;
            default:
                throw new UnityException("No item task for EmployeeType " + employee.Type);
        }
        return new InventoryItemTask(type, employee.Id, this.id, type.GetTaskDuration(employee.Level, this.item), cost);
    }

    public void AddTask(InventoryItemTask task)
    {
        this.task = task;
    }

    public void RemoveTask()
    {
        this.task = null;
    }

    /// <summary>
    /// One morning of the running task. On its last day the work is done and the task removed, and this returns true:
    /// an estimate gives the expert's estimate (a treasure doubles the price first), a restore brings the item to
    /// VERY_GOOD, a forge hides that it is fake. An ended pawn leaves the item as it is: the caller settles it (the
    /// pawner pays back task.Cost on PAWN_RETURN and takes the item; on PAWN_ESCAPE the item stays in the shop).
    /// </summary>
    public bool ConsumeTaskDay(int playerCompetence)
    {
        if (!this.task.ConsumeLife())
            return false;

        switch (this.task.Type)
        {
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
                this.item.Treasure = true;
                ExpertEstimate();
                break;
            case InventoryItemTaskType.ESTIMATE:
                ExpertEstimate();
                break;
            case InventoryItemTaskType.RESTORE:
                ChangeItemCondition(ItemCondition.VERY_GOOD - this.item.ItemCondition, playerCompetence);
                break;
            case InventoryItemTaskType.FORGE:
                this.identifiedAsFake = false;
                break;
        }
        RemoveTask();
        return true;
    }

    #endregion

    /// <summary>
    /// FULL: name, category, rarity, condition, production year, special features and the estimate. COMPACT: rarity,
    /// condition and the estimate. An unknown estimate shows the unknown value.
    /// </summary>
    public string GetDescription(ItemDescriptionType itemDescriptionType)
    {
        List<string> lines = new List<string>();
        bool full = itemDescriptionType == ItemDescriptionType.FULL;
        if (full)
        {
            lines.Add(this.item.BaseItem.Name);
            lines.Add(TextService.GetLabelAndValue(ItemCategoryMethods.GetEnumName(), this.item.BaseItem.Category.GetName()));
        }
        lines.Add(TextService.GetLabelAndValue(RarityMethods.GetEnumName(), this.item.FinalRarity.GetName()));
        lines.Add(TextService.GetLabelAndValue(ItemConditionMethods.GetEnumName(), this.item.ItemCondition.GetName()));
        if (full)
        {
            lines.Add(TextService.GetLabelAndValue(Text("productionYear"), this.item.ProductionYear.ToString()));
            if (this.item.HasContext)
                lines.Add(TextService.GetLabelAndValue(Text("itemContext"), this.item.Context.Name));
            if (this.item.HasPersonality)
                lines.Add(TextService.GetLabelAndValue(Text("itemPersonality"), this.item.Personality.Name));
        }
        lines.Add(TextService.GetLabelAndValue(Text("estimatedPrice"), this.estimatedPrice > 0 ? LocalizationManager.Instance.GetLocalizedStringForCurrency(this.estimatedPrice) : TextService.UnkownValue()));
        return string.Join("\n", lines);
    }

    private static string Text(string key)
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey(key));
    }

    public override string ToString()
    {
        return string.Format("[InventoryItem: Id={0}, Item={1}, Paid={2}, Earned={3}, EstimatedPrice={4}, EstimatedByExpert={5}, IdentifiedAsFake={6}, Locked={7}, Task={8}]",
            this.id, this.item, this.paid, this.earned, this.estimatedPrice, this.estimatedByExpert, this.identifiedAsFake, this.locked, this.HasTask ? this.task.ToString() : "-");
    }
}
