using System;
using UnityEngine;

/// <summary>
/// A character the player can start with, one row of the Avatar table: starting skills (0 to 3) and reputation
/// (1 to 100). ViewingOrder sets the order of the character creation screen.
/// </summary>
[Serializable]
public class Avatar
{
    [SerializeField] private int id;
    [SerializeField] private int viewingOrder;
    [SerializeField] private int charisma;
    [SerializeField] private int competence;
    [SerializeField] private int insight;
    [SerializeField] private int luck;
    [SerializeField] private int reputation;

    [SQLite4Unity3d.PrimaryKey]
    public int Id { get => this.id; set => this.id = value; }
    public int ViewingOrder { get => this.viewingOrder; set => this.viewingOrder = value; }
    public int Charisma { get => this.charisma; set => this.charisma = value; }
    public int Competence { get => this.competence; set => this.competence = value; }
    public int Insight { get => this.insight; set => this.insight = value; }
    public int Luck { get => this.luck; set => this.luck = value; }
    public int Reputation { get => this.reputation; set => this.reputation = value; }
}
