using System;
using UnityEngine;

public enum InventoryItemTaskType
{
    ESTIMATE,
    ESTIMATE_WITH_TREASURE,
    RESTORE,
    FORGE,
    PAWN_RETURN,
    PAWN_ESCAPE
}
public static class InventoryItemTaskTypeMethods
{
    /// <summary>
    /// A pawner who got a full loan (equal to his own estimate) runs away with it 30% of the time, less for a smaller
    /// loan.
    /// </summary>
    private const float PAWN_ESCAPE_PROBABILITY = 0.3f;
    /// <summary>
    /// A returning pawner pays back the loan plus this share.
    /// </summary>
    private const double PAWN_INTEREST = 0.2;
    private const int PAWN_DURATION = 7;

    /// <summary>
    /// Whether the pawner returns or escapes is settled now and shown only when the pawn ends. The task has no employee
    /// and its Cost is what a returning pawner pays back.
    /// </summary>
    public static InventoryItemTask GenerateInventoryItemTaskForPawn(InventoryItem inventoryItem, long loanPaid, long customerEstimatedPrice)
    {
        InventoryItemTaskType type = Utils.ProbabilityCheck(PAWN_ESCAPE_PROBABILITY * loanPaid / customerEstimatedPrice) ? InventoryItemTaskType.PAWN_ESCAPE : InventoryItemTaskType.PAWN_RETURN;
        return new InventoryItemTask(type, null, inventoryItem.Id, GetTaskDuration(type, 0, inventoryItem.Item), Convert.ToInt64(Math.Round(loanPaid * (1 + PAWN_INTEREST))));
    }

    /// <summary>
    /// Days a task takes. Each employee level above 1 saves a day, down to 1 day; level 0 (no employee) adds one.
    /// An estimate takes 2 days at level 1, a restore 1 day per condition step missing to VERY_GOOD plus 1, a forge
    /// 4 days; a pawn always lasts 7 days.
    /// </summary>
    public static int GetTaskDuration(this InventoryItemTaskType type, int employeeLevel, Item item)
    {
        int days;
        switch (type)
        {
            case InventoryItemTaskType.ESTIMATE:
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
                days = 2;
                break;
            case InventoryItemTaskType.RESTORE:
                days = 1 + (ItemCondition.VERY_GOOD - item.ItemCondition);
                break;
            case InventoryItemTaskType.FORGE:
                days = 4;
                break;
            default:
                return PAWN_DURATION;
        }
        return Mathf.Max(1, days - (employeeLevel - 1));
    }
}
