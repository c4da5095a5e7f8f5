/*
 * Holds one shop row and formats it for comparison. GetFullDescription starts from the district's
 * description and appends one line per cost or capacity through Line. Each line shows the raw
 * value and, when a current shop is given, its signed difference. With a null currentShop the
 * null-conditional reads make every difference null, and Line then prints the value alone.
 */
using System;
using UnityEngine;
using Localization;

/// <summary>
/// A shop the player can own, one row of the BaseShop table. Ids run from 1 (the starting shop) without gaps, in
/// upgrade order. RentCost is paid once when moving in; WeeklyCost on the last day of every week.
/// </summary>
[Serializable]
public class BaseShop
{
    [SerializeField] private int id;
    [SerializeField] private string name;
    [SerializeField] private string spriteName;
    [SerializeField] private District district;
    [SerializeField] private long rentCost;
    [SerializeField] private long weeklyCost;
    [SerializeField] private int famePoints;
    [SerializeField] private int customerSlots;
    [SerializeField] private int inventorySlots;
    [SerializeField] private int employeeSlots;

    [SQLite4Unity3d.PrimaryKey]
    public int Id { get => this.id; set => this.id = value; }
    public string Name { get => this.name; set => this.name = value; }
    public string SpriteName { get => this.spriteName; set => this.spriteName = value; }
    public District District { get => this.district; set => this.district = value; }
    public long RentCost { get => this.rentCost; set => this.rentCost = value; }
    public long WeeklyCost { get => this.weeklyCost; set => this.weeklyCost = value; }
    public int FamePoints { get => this.famePoints; set => this.famePoints = value; }
    public int CustomerSlots { get => this.customerSlots; set => this.customerSlots = value; }
    public int InventorySlots { get => this.inventorySlots; set => this.inventorySlots = value; }
    public int EmployeeSlots { get => this.employeeSlots; set => this.employeeSlots = value; }

    /// <summary>
    /// One line per feature. Given the shop owned now, each number is followed by its difference from that shop.
    /// </summary>
    public string GetFullDescription(BaseShop currentShop)
    {
        // An int field minus an int? gives an int?, which widens to long? for Line. For example, a
        // weekly cost of 500 against a current 300 gives 200. Comparing a shop with itself gives
        // 0, which is still printed because the value is present.
        return this.district.GetDescription()
            + Line("weeklyCost", LocalizationManager.Instance.GetLocalizedStringForCurrency(this.weeklyCost), this.weeklyCost - currentShop?.weeklyCost, true, false)
            + Line("famePoints", this.famePoints.ToString(), this.famePoints - currentShop?.famePoints, false, true)
            + Line("customerSlots", this.customerSlots.ToString(), this.customerSlots - currentShop?.customerSlots, false, true)
            + Line("inventorySlots", this.inventorySlots.ToString(), this.inventorySlots - currentShop?.inventorySlots, false, true)
            + Line("employeeSlots", this.employeeSlots.ToString(), this.employeeSlots - currentShop?.employeeSlots, false, true);
    }

    /// <summary>
    /// The weekly cost line passes isCurrency true and positiveIsGood false, and the four other
    /// lines pass the reverse. A rise in cost thus reaches ColoredValue with the opposite flag from
    /// a rise in fame points or slots.
    /// </summary>
    private static string Line(string key, string value, long? difference, bool isCurrency, bool positiveIsGood)
    {
        // The leading newline puts each line below the district description and leaves no trailing
        // break. The localized label is capitalized, and any difference follows the value after a
        // space.
        return "\n" + TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey(key)),
            value + (difference.HasValue ? " " + TextService.ColoredValue(difference.Value, isCurrency, true, positiveIsGood) : ""), false, true);
    }

    public override string ToString()
    {
        return string.Format("[BaseShop: Id={0}, Name={1}, District={2}, RentCost={3}, WeeklyCost={4}, FamePoints={5}, CustomerSlots={6}, InventorySlots={7}, EmployeeSlots={8}]", this.id, this.name, this.district, this.rentCost, this.weeklyCost, this.famePoints, this.customerSlots, this.inventorySlots, this.employeeSlots);
    }
}
