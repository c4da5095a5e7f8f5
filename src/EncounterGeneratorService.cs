using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the special-character encounter that comes first in the day's queue, and the day of the
/// next standard one.
/// </summary>
public static class EncounterGeneratorService
{
    private const int MIN_DAYS_BETWEEN_ENCOUNTERS = 2;
    private const int MAX_DAYS_BETWEEN_ENCOUNTERS = 4;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, hence the +1.
    /// </summary>
    public static int GenerateNextEncounterDay(int currentDay)
    {
        return currentDay + Random.Range(MIN_DAYS_BETWEEN_ENCOUNTERS, MAX_DAYS_BETWEEN_ENCOUNTERS + 1);
    }

    /// <summary>
    /// The first priority (MYTHIC) encounter, by id, that the game has not completed and whose
    /// conditions hold; null if there is none.
    /// </summary>
    public static Encounter GeneratePriorityEncounter(Game game)
    {
        return GetAvailableEncounters(DatabaseManager.Instance.DataService.GetAllPriorityEncounter(), game).FirstOrDefault();
    }

    /// <summary>
    /// A random standard encounter of the lucky or unlucky type (NEUTRAL ones fit both), not yet
    /// completed and with all its conditions met; null if there is none.
    /// </summary>
    public static Encounter GenerateStandardEncounter(Game game, bool isPositive)
    {
        EncounterType encounterType = isPositive ? EncounterType.POSITIVE : EncounterType.NEGATIVE;
        List<Encounter> encounters = GetAvailableEncounters(DatabaseManager.Instance.DataService.GetAllStandardEncounter(), game)
            .FindAll(x => x.Type == encounterType || x.Type == EncounterType.NEUTRAL);

        if (encounters.Count == 0)
        {
            Debug.Log("No " + encounterType + " encounter available on day " + game.Day);
            return null;
        }

        return encounters[Utils.GetRandomIndexForList(encounters.Count)];
    }

    private static List<Encounter> GetAvailableEncounters(List<Encounter> encounters, Game game)
    {
        return encounters.FindAll(x => !game.CompletedEncounters.Contains(x.Id)
            && x.ConditionList.TrueForAll(condition => condition.Key.IsValid(condition.Value, game)));
    }
}
