using System;
using UnityEngine;

/// <summary>
/// A person's name, surname and gender. The Generality table holds one row per name; DataService mixes names and
/// surnames at random into new ones, which are saved with customers and employees.
/// </summary>
[Serializable]
public class Generality
{
    [SerializeField] private int id;
    [SerializeField] private string name;
    [SerializeField] private string surname;
    [SerializeField] private Gender gender;

    [SQLite4Unity3d.PrimaryKey]
    public int Id { get => this.id; set => this.id = value; }
    public string Name { get => this.name; set => this.name = value; }
    public string Surname { get => this.surname; set => this.surname = value; }
    public Gender Gender { get => this.gender; set => this.gender = value; }

    public string GetFullName()
    {
        return this.name + " " + this.surname;
    }

    public override string ToString()
    {
        return string.Format("[Generality: Name={0}, Surname={1}, Gender={2}]", this.name, this.surname, this.gender);
    }
}
