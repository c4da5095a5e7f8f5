using System;
using UnityEngine;

/// <summary>
/// A special feature: the event or place an item took part in, between YearMin and YearMax (one row of the
/// ItemContext table). It is saved inside the Item that has it.
/// </summary>
[Serializable]
public class ItemContext
{
    [SerializeField] private int id;
    [SerializeField] private string name;
    [SerializeField] private Rarity rarity;
    [SerializeField] private int yearMin;
    [SerializeField] private int yearMax;

    [SQLite4Unity3d.PrimaryKey]
    public int Id { get => this.id; set => this.id = value; }
    public string Name { get => this.name; set => this.name = value; }
    public Rarity Rarity { get => this.rarity; set => this.rarity = value; }
    public int YearMin { get => this.yearMin; set => this.yearMin = value; }
    public int YearMax { get => this.yearMax; set => this.yearMax = value; }

    public override string ToString()
    {
        return string.Format("[ItemContext: Id={0}, Name={1}, Rarity={2}, YearMin={3}, YearMax={4}]", this.id, this.name, this.rarity, this.yearMin, this.yearMax);
    }
}
