using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The shop the player owns: its BaseShop, the inventory, the employees with their daily charges, and the tasks
/// running on the items (each InventoryItem holds its own task).
/// </summary>
[Serializable]
public class Shop
{
    /// <summary>
    /// How many employees of one type the shop can keep.
    /// </summary>
    public const int MAXIMUM_EMPLOYEES_OF_SAME_TYPE = 2;

    [SerializeField] private BaseShop baseShop;
    [SerializeField] private List<InventoryItem> inventory = new List<InventoryItem>();
    [SerializeField] private List<Employee> employees = new List<Employee>();
    [SerializeField] private int expertCharges;
    [SerializeField] private int brainwashCharges;

    public Shop(BaseShop baseShop)
    {
        this.baseShop = baseShop;
    }

    public BaseShop BaseShop { get => this.baseShop; }
    public List<InventoryItem> Inventory { get => this.inventory; }
    public List<Employee> Employees { get => this.employees; }
    public int ExpertCharges { get => this.expertCharges; }
    public int BrainwashCharges { get => this.brainwashCharges; }
    public bool HasExpertCharges { get => this.expertCharges > 0; }

    /// <summary>
    /// Items and employees stay with the player; only the slots change.
    /// </summary>
    public void ChangeShop(BaseShop baseShop)
    {
        this.baseShop = baseShop;
    }

    #region Inventory

    public int NumberOfTotalInventorySlots { get => this.baseShop.InventorySlots; }
    public int NumberOfFilledInventorySlots { get => this.inventory.Count; }
    public int NumberOfFreeInventorySlots { get => Mathf.Max(0, NumberOfTotalInventorySlots - NumberOfFilledInventorySlots); }
    public bool IsInventoryFull { get => NumberOfFreeInventorySlots == 0; }
    public bool IsInventoryEmpty { get => this.inventory.Count == 0; }

    /// <summary>
    /// Never refuses an item, even when the inventory is full. Each item that enters a shop unlocks its base item in
    /// the lifetime stats (the catalogue).
    /// </summary>
    public void AddInventoryItem(InventoryItem inventoryItem)
    {
        this.inventory.Add(inventoryItem);
        if (GameManager.Instance != null && GameManager.Instance.LifetimeStats != null)
        {
            GameManager.Instance.LifetimeStats.UnlockBaseItem(inventoryItem.Item.BaseItem.Id);
        }
    }

    public void RemoveItem(string inventoryItemId)
    {
        this.inventory.RemoveAll(x => x.Id == inventoryItemId);
    }

    public InventoryItem GetInventoryItem(string inventoryItemId)
    {
        return this.inventory.Find(x => x.Id == inventoryItemId);
    }

    public bool HasInventoryItem(string inventoryItemId)
    {
        return GetInventoryItem(inventoryItemId) != null;
    }

    /// <summary>
    /// Items without a running task (a pawned item or one at work is not for sale); locked items only when
    /// includeLocked.
    /// </summary>
    public List<InventoryItem> GetSellableItems(bool includeLocked)
    {
        return this.inventory.FindAll(x => !x.HasTask && (includeLocked || !x.Locked));
    }

    public bool HasSellableItems()
    {
        return GetSellableItems(false).Count > 0;
    }

    public float GetRatioOfSellableItems()
    {
        return IsInventoryEmpty ? 0f : (float)GetSellableItems(false).Count / this.inventory.Count;
    }

    /// <summary>
    /// Null when nothing can be sold. Locked items are skipped when excludeLocked.
    /// </summary>
    public InventoryItem GetRandomSellableItem(bool excludeLocked)
    {
        List<InventoryItem> sellableItems = GetSellableItems(!excludeLocked);
        return sellableItems.Count == 0 ? null : sellableItems[Utils.GetRandomIndexForList(sellableItems.Count)];
    }

    public List<InventoryItem> GetRepairableItems()
    {
        return this.inventory.FindAll(x => !x.HasTask && x.Item.ItemCondition < ItemCondition.VERY_GOOD);
    }

    public List<InventoryItem> GetDamageableItems()
    {
        return this.inventory.FindAll(x => !x.HasTask && x.Item.ItemCondition > ItemCondition.TERRIBLE);
    }

    public int NumberOfRepairableItems { get => GetRepairableItems().Count; }
    public int NumberOfDamageableItems { get => GetDamageableItems().Count; }

    /// <summary>
    /// Items an encounter can see or take: those without a running task, filtered by each criterion given.
    /// </summary>
    public List<InventoryItem> GetItemsForEncounter(Rarity? rarity, ItemCategory? category, bool? isFake)
    {
        return this.inventory.FindAll(x => !x.HasTask
            && (rarity == null || x.Item.FinalRarity == rarity)
            && (category == null || x.Item.BaseItem.Category == category)
            && (isFake == null || x.Item.Fake == isFake));
    }

    /// <summary>
    /// Removes up to count random items of the given rarity or category (any when null), only fakes when isFake,
    /// and returns their names joined with commas.
    /// </summary>
    public string RemoveRandomItemForEncounter(int count, Rarity? rarityToRemove = null, ItemCategory? categoryToRemove = null, bool isFake = false)
    {
        List<InventoryItem> candidates = GetItemsForEncounter(rarityToRemove, categoryToRemove, isFake ? true : null);
        List<string> removedNames = new List<string>();
        for (int i = 0; i < count && candidates.Count > 0; i++)
        {
            int index = Utils.GetRandomIndexForList(candidates.Count);
            removedNames.Add(candidates[index].Item.BaseItem.Name);
            RemoveItem(candidates[index].Id);
            candidates.RemoveAt(index);
        }
        return string.Join(", ", removedNames);
    }

    #endregion

    #region Employees

    public int NumberOfTotalEmployeeSlots { get => this.baseShop.EmployeeSlots; }
    public int NumberOfFilledEmployeeSlots { get => this.employees.Count; }
    public int NumberOfFreeEmployeeSlots { get => Mathf.Max(0, NumberOfTotalEmployeeSlots - NumberOfFilledEmployeeSlots); }
    public bool HasEmployee { get => this.employees.Count > 0; }
    public bool HasFreeEmployeeSlot { get => NumberOfFreeEmployeeSlots > 0; }

    public bool EmployeeTypeCanBeHired(EmployeeType employeeType)
    {
        return GetEmployeeListByType(employeeType).Count() < MAXIMUM_EMPLOYEES_OF_SAME_TYPE;
    }

    /// <summary>
    /// A new employee can work from the next morning: its charges come with ResetChargesPerDay.
    /// </summary>
    public void AddEmployee(Employee employee)
    {
        this.employees.Add(employee);
    }

    /// <summary>
    /// Returns the description of the employee removed, or an empty string for an unknown id.
    /// </summary>
    public string RemoveEmployee(string employeeId)
    {
        Employee employee = GetEmployee(employeeId);
        if (employee == null)
        {
            return "";
        }
        this.employees.Remove(employee);
        return employee.GetDescription(true);
    }

    public Employee GetEmployee(string employeeId)
    {
        return this.employees.Find(x => x.Id == employeeId);
    }

    public IEnumerable<Employee> GetEmployeeListByType(EmployeeType employeeType)
    {
        return this.employees.Where(x => x.Type == employeeType);
    }

    public bool HasEmployeeOfType(EmployeeType employeeType)
    {
        return GetEmployeeListByType(employeeType).Any();
    }

    /// <summary>
    /// The highest-level employee of the type that is not busy with a task; null when there is none.
    /// </summary>
    public Employee GetHighestLevelAvailableEmployeeOfType(EmployeeType employeeType)
    {
        return GetEmployeeListByType(employeeType).Where(x => GetTaskByEmployee(x.Id) == null).OrderByDescending(x => x.Level).FirstOrDefault();
    }

    public InventoryItem GetInventoryItemTaskedByEmployee(string employeeId)
    {
        return this.inventory.Find(x => x.HasTask && x.Task.EmployeeId == employeeId);
    }

    public InventoryItemTask GetTaskByEmployee(string employeeId)
    {
        return GetInventoryItemTaskedByEmployee(employeeId)?.Task;
    }

    /// <summary>
    /// The shop's weekly cost plus every employee's wage.
    /// </summary>
    public long GetTotalWeeklyCost()
    {
        return this.baseShop.WeeklyCost + this.employees.Sum(x => (long)x.WeeklyCost);
    }

    #endregion

    #region Charges and bonuses

    /// <summary>
    /// Each morning experts and brainwashers start again with their daily charges; unused ones are lost.
    /// </summary>
    public void ResetChargesPerDay()
    {
        this.expertCharges = GetEmployeeListByType(EmployeeType.EXPERT).Sum(x => x.ChargesPerDay);
        this.brainwashCharges = GetEmployeeListByType(EmployeeType.BRAINWASHER).Sum(x => x.ChargesPerDay);
    }

    public void UseExpertCharge(int numberOfCharges)
    {
        this.expertCharges = Mathf.Max(0, this.expertCharges - numberOfCharges);
    }

    public void UseBrainwasherCharge(int numberOfCharges)
    {
        this.brainwashCharges = Mathf.Max(0, this.brainwashCharges - numberOfCharges);
    }

    public float GetCustomerBonusByAdvertiser()
    {
        return GetEmployeeListByType(EmployeeType.ADVERTISER).Sum(x => EmployeeTypeMethods.GetAdvertiserCustomerBonus(x.Level));
    }

    public float GetImpatientModifierByBouncer()
    {
        return GetEmployeeListByType(EmployeeType.BOUNCER).Sum(x => EmployeeTypeMethods.GetBouncerImpatientModifier(x.Level));
    }

    public int GetPlayerSkillBonus(PlayerSkill skill)
    {
        return this.employees.Where(x => x.Type.GetPlayerSkillBoost() == skill).Sum(x => x.PlayerSkillBoostValue);
    }

    #endregion

    #region Tasks

    /// <summary>
    /// Each morning every running task uses up one day; those that end are resolved on their item
    /// (InventoryItem.ConsumeTaskDay) and returned. An ended pawn is settled by the caller from Game.CompletedTasks:
    /// the returning pawner buys the item back (Game.Sell at the task Cost), an escaped one leaves it (Game.PawnEscape).
    /// </summary>
    public List<InventoryItemTask> ConsumeAndResolveTasks(GameStats gameStats, int playerCompetence)
    {
        List<InventoryItemTask> completedTasks = new List<InventoryItemTask>();
        foreach (InventoryItem inventoryItem in this.inventory.FindAll(x => x.HasTask))
        {
            InventoryItemTask task = inventoryItem.Task;
            if (inventoryItem.ConsumeTaskDay(playerCompetence))
            {
                gameStats.TaskCompleted();
                completedTasks.Add(task);
            }
        }
        return completedTasks;
    }

    #endregion

    public override string ToString()
    {
        return string.Format("[Shop: BaseShop={0}, Inventory={1}, Employees={2}, ExpertCharges={3}, BrainwashCharges={4}]", this.baseShop, this.inventory.ListToString(), this.employees.ListToString(), this.expertCharges, this.brainwashCharges);
    }
}
