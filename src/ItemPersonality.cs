using System;
using UnityEngine;

/// <summary>
/// A special feature: the famous person who owned an item, alive until YearMax (one row of the ItemPersonality
/// table). It is saved inside the Item that has it.
/// </summary>
[Serializable]
public class ItemPersonality
{
    [SerializeField] private int id;
    [SerializeField] private string name;
    [SerializeField] private Rarity rarity;
    [SerializeField] private int yearMax;

    [SQLite4Unity3d.PrimaryKey]
    public int Id { get => this.id; set => this.id = value; }
    public string Name { get => this.name; set => this.name = value; }
    public Rarity Rarity { get => this.rarity; set => this.rarity = value; }
    public int YearMax { get => this.yearMax; set => this.yearMax = value; }

    public override string ToString()
    {
        return string.Format("[ItemPersonality: Id={0}, Name={1}, Rarity={2}, YearMax={3}]", this.id, this.name, this.rarity, this.yearMax);
    }
}
