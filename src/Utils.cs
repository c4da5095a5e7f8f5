using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Shared helpers: random checks, price rounding, the calendar (7-day weeks, 28-day months, days counted from 1),
/// list printing and platform checks.
/// </summary>
public static class Utils
{
    public const int DAYS_IN_WEEK = 7;
    public const int DAYS_IN_MONTH = 28;

    #region Random

    /// <summary>
    /// True with the given probability: 0 or less never passes, 1 or more always does.
    /// </summary>
    public static bool ProbabilityCheck(float probability)
    {
        return ProbabilityCheck(UnityEngine.Random.value, probability);
    }

    /// <summary>
    /// One step of a cumulative walk: the drawn value falls inside the probability accumulated so far.
    /// </summary>
    public static bool ProbabilityCheck(float randomValue, float accumulatedProbability)
    {
        return randomValue < accumulatedProbability;
    }

    public static bool CoinToss()
    {
        return ProbabilityCheck(0.5f);
    }

    /// <summary>
    /// A 0-based index below count.
    /// </summary>
    public static int GetRandomIndexForList(int count)
    {
        return UnityEngine.Random.Range(0, count);
    }

    /// <summary>
    /// A 1-based id from 1 to size, as table ids start from 1.
    /// </summary>
    public static int GetRandomIndexForTable(int size)
    {
        return UnityEngine.Random.Range(1, size + 1);
    }

    #endregion

    #region Prices

    /// <summary>
    /// Prices move in steps of 1 below 1000, 10 below 10000, 100 below 100000 and so on, so they keep at least
    /// three significant digits.
    /// </summary>
    public static long GetIncrementToIncreasePrice(long price)
    {
        long increment = 1;
        while (increment * 1000 <= price)
        {
            increment *= 10;
        }
        return increment;
    }

    /// <summary>
    /// Rounds to the price increment, up when roundUp (e.g. 12345 gives 12400) and down otherwise (12300).
    /// </summary>
    public static long GetPriceRoundedByIncrement(long price, bool roundUp)
    {
        long increment = GetIncrementToIncreasePrice(price);
        long rounded = price / increment * increment;
        return (roundUp && rounded < price) ? rounded + increment : rounded;
    }

    /// <summary>
    /// Scales a LEVEL_CASH amount by the fame level, keeping its sign: 100 at level 3 gives 600.
    /// </summary>
    public static long GetLevelCash(int value, FameLevel fameLevel)
    {
        return Convert.ToInt64(Math.Round(value * (double)fameLevel.GetCashMultiplierByLevel()));
    }

    #endregion

    #region Calendar

    public static bool IsLastDayOfWeek(int day)
    {
        return day > 0 && day % DAYS_IN_WEEK == 0;
    }

    public static bool IsLastDayOfMonth(int day)
    {
        return day > 0 && day % DAYS_IN_MONTH == 0;
    }

    /// <summary>
    /// The first day of the week after the one holding the day: 1 for day 0, 8 for days 1 to 7.
    /// </summary>
    public static int GetNextFirstDayOfWeek(int day)
    {
        return (day + DAYS_IN_WEEK - 1) / DAYS_IN_WEEK * DAYS_IN_WEEK + 1;
    }

    public static int GetDayOfWeekNumber(int day)
    {
        return (day - 1) % DAYS_IN_WEEK + 1;
    }

    public static int GetWeekOfMonthNumber(int day)
    {
        return (day - 1) % DAYS_IN_MONTH / DAYS_IN_WEEK + 1;
    }

    public static int GetMonthNumber(int day)
    {
        return (day - 1) / DAYS_IN_MONTH + 1;
    }

    #endregion

    #region Text

    public static string ListToString<T>(this List<T> list)
    {
        return list == null ? "null" : "[" + string.Join(", ", list.Select(x => x?.ToString())) + "]";
    }

    public static string DictionaryToString<K, V>(Dictionary<K, V> dictionary)
    {
        return dictionary == null ? "null" : "{" + string.Join(", ", dictionary.Select(x => x.Key + "=" + x.Value)) + "}";
    }

    public static bool BoolFromInt(int value)
    {
        return value != 0;
    }

    #endregion

    #region Platform

    public static bool IsAndroidPlatform()
    {
        return OperatingSystem.IsAndroid();
    }

    public static bool IsMobilePlatformOrTarget()
    {
        return OperatingSystem.IsAndroid() || OperatingSystem.IsIOS();
    }

    public static bool IsWindows64PlatformOrTarget()
    {
        return OperatingSystem.IsWindows() && RuntimeInformation.OSArchitecture == Architecture.X64;
    }

    #endregion
}
