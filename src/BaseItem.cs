using System;
using UnityEngine;

/// <summary>
/// A catalogue entry, one row of the BaseItem table. An Item is one copy of it, made in a year between YearMin and
/// YearMax. It is also saved inside each Item, so the fields are serialized too.
/// </summary>
[Serializable]
public class BaseItem
{
    [SerializeField] private int id;
    [SerializeField] private string name;
    [SerializeField] private ItemCategory category;
    [SerializeField] private Rarity rarity;
    [SerializeField] private int yearMin;
    [SerializeField] private int yearMax;
    [SerializeField] private string flavorText;

    [SQLite4Unity3d.PrimaryKey]
    public int Id { get => this.id; set => this.id = value; }
    public string Name { get => this.name; set => this.name = value; }
    public ItemCategory Category { get => this.category; set => this.category = value; }
    public Rarity Rarity { get => this.rarity; set => this.rarity = value; }
    public int YearMin { get => this.yearMin; set => this.yearMin = value; }
    public int YearMax { get => this.yearMax; set => this.yearMax = value; }
    public string FlavorText { get => this.flavorText; set => this.flavorText = value; }

    public override string ToString()
    {
        return string.Format("[BaseItem: Id={0}, Name={1}, Category={2}, Rarity={3}, YearMin={4}, YearMax={5}]", this.id, this.name, this.category, this.rarity, this.yearMin, this.yearMax);
    }
}
