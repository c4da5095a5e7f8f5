using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Makes new employees with a random name: for the newspaper ads and for the EMPLOYEE_HIRE effect.
/// </summary>
public static class EmployeeGeneratorService
{
    private const int MAXIMUM_EMPLOYEE_LEVEL = 3;

    /// <summary>
    /// The level is random up to a maximum that grows with fame: 1 up to APPRENTICE, 2 up to EXPERIENCED, 3 above.
    /// isActive names the group the type was drawn from (EmployeeTypeMethods.IsActive).
    /// </summary>
    public static Employee GenerateNewEmployee(bool isActive, FameLevel fameLevel, EmployeeType employeeType)
    {
        int maximumLevel = fameLevel <= FameLevel.APPRENTICE ? 1 : fameLevel <= FameLevel.EXPERIENCED ? 2 : MAXIMUM_EMPLOYEE_LEVEL;
        return NewEmployee(employeeType, Utils.GetRandomIndexForTable(maximumLevel));
    }

    /// <summary>
    /// An employee of a random type the shop can still hire (premium-only types excluded), at the given level within
    /// 1 to 3; null when no type can be hired.
    /// </summary>
    public static Employee GenerateNewRandomHirableEmployee(Shop shop, int level)
    {
        List<EmployeeType> hirableTypes = Enum.GetValues(typeof(EmployeeType)).Cast<EmployeeType>()
            .Where(x => !x.IsPremiumOnly() && shop.EmployeeTypeCanBeHired(x)).ToList();
        if (hirableTypes.Count == 0)
        {
            Debug.LogError("GenerateNewRandomHirableEmployee: no EmployeeType can be hired!");
            return null;
        }
        return NewEmployee(hirableTypes[Utils.GetRandomIndexForList(hirableTypes.Count)], Mathf.Clamp(level, 1, MAXIMUM_EMPLOYEE_LEVEL));
    }

    private static Employee NewEmployee(EmployeeType employeeType, int level)
    {
        return new Employee { Generality = DatabaseManager.Instance.DataService.GetRandomGenerality(), Type = employeeType, Level = level };
    }
}
