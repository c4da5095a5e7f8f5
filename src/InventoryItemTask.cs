using System;
using UnityEngine;

/// <summary>
/// Work running on one inventory item: an employee's task (estimate, restore, forge) or a pawn waiting to end. Life is
/// the number of days left; the task resolves on the morning it reaches 0. Cost is what the task costs the player, or
/// for a pawn what the pawner pays back on return.
/// </summary>
[Serializable]
public class InventoryItemTask
{
    [SerializeField] private InventoryItemTaskType type;
    [SerializeField] private string employeeId;
    [SerializeField] private string inventoryItemId;
    [SerializeField] private int life;
    [SerializeField] private long cost;

    public InventoryItemTask(InventoryItemTaskType type, string employeeId, string inventoryItemId, int life, long cost)
    {
        this.type = type;
        this.employeeId = employeeId;
        this.inventoryItemId = inventoryItemId;
        this.life = life;
        this.cost = cost;
    }

    public InventoryItemTaskType Type { get => this.type; }
    public string EmployeeId { get => this.employeeId; }
    public string InventoryItemId { get => this.inventoryItemId; }
    public int Life { get => this.life; }
    public long Cost { get => this.cost; }

    /// <summary>
    /// Uses up one day and returns true when none is left.
    /// </summary>
    public bool ConsumeLife()
    {
        this.life--;
        return this.life <= 0;
    }

    public override string ToString()
    {
        return string.Format("[InventoryItemTask: Type={0}, EmployeeId={1}, InventoryItemId={2}, Life={3}, Cost={4}]", this.type, this.employeeId, this.inventoryItemId, this.life, this.cost);
    }
}
