/*
 * Stores a serializable staff member with a generated id, identity, type and level. Cost, daily
 * charges and skill boost are recomputed from the type and level on each access.
 */
using System;
using UnityEngine;

[Serializable]
public class Employee
{
    /// <summary>
    /// A new GUID in "D" form is created per construction. A deserialized instance keeps its saved
    /// id because Unity overwrites the initializer's value.
    /// </summary>
    [SerializeField] private string id = System.Guid.NewGuid().ToString("D");
    [SerializeField] private Generality generality;
    [SerializeField] private EmployeeType type;
    [SerializeField] private int level;

    public string Id { get => id; }
    public Generality Generality { get => generality; set => generality = value; }
    public EmployeeType Type { get => type; set => type = value; }
    public int Level { get => level; set => level = value; }

    /// <summary>
    /// These are not stored. Changing Level or Type changes all three values immediately.
    /// </summary>
    public int WeeklyCost { get => type.GetWeeklyCost(level); }
    public int ChargesPerDay { get => type.GetChargesPerDay(level); }
    public int PlayerSkillBoostValue { get => type.GetPlayerSkillBoostValue(level); }

    /// <summary>
    /// Returns the type name, optionally followed by a space and the employee's name.
    /// </summary>
    public string GetDescription(bool includeName = true)
    {
        return type.GetName() + (includeName ? " " + generality.Name : "");
    }

    public override string ToString()
    {
        return string.Format("[Employee: Id={0}, Generality={1}, EmployeeType={2}, Level={3}]", id, generality.ToString(), type.GetName(), level);
    }
}
