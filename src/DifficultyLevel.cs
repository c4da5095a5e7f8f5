/*
 * Maps each difficulty level to its localized name and starting resources, and decides whether
 * achievements are enabled. Money and item counts step down by 1000 and 1 from EASY to HARD.
 */
using Localization;

public enum DifficultyLevel
{
    EASY, NORMAL, HARD
}
public static class DifficultyLevelMethods
{
    public static string GetEnumName()
    {
        return LocalizationManager.Instance.GetTextByKey("difficultyLevel");
    }

    public static string GetName(this DifficultyLevel difficultyLevel)
    {
        return LocalizationManager.Instance.GetTextByKey("difficultyLevel" + TextService.Capitalize(difficultyLevel.ToString().ToLower()));
    }

    /// <summary>
    /// Each step up in difficulty removes 1000 starting money. A value outside the enum is logged
    /// and gives 0.
    /// </summary>
    public static int GetStartingMoney(this DifficultyLevel difficultyLevel)
    {
        switch (difficultyLevel)
        {
            case DifficultyLevel.EASY: return 6000;
            case DifficultyLevel.NORMAL: return 5000;
            case DifficultyLevel.HARD: return 4000;
            default:
                UnityEngine.Debug.LogError("GetStartingMoney for an unknonwn DifficultyLevel " + difficultyLevel);
                return 0;
        }
    }

    /// <summary>
    /// Each step up in difficulty removes one starting item: 6, 5, then 4.
    /// </summary>
    public static int GetStartingNumberOfItems(this DifficultyLevel difficultyLevel)
    {
        switch (difficultyLevel)
        {
            case DifficultyLevel.EASY: return 6;
            case DifficultyLevel.NORMAL: return 5;
            case DifficultyLevel.HARD: return 4;
            default:
                UnityEngine.Debug.LogError("GetStartingNumberOfItems for an unknonwn DifficultyLevel " + difficultyLevel);
                return 0;
        }
    }

    /// <summary>
    /// The comparison relies on declaration order (EASY &lt; NORMAL &lt; HARD), so of the declared
    /// levels only HARD enables achievements. Reordering the enum would change this.
    /// </summary>
    public static bool AreAchievementEnabled(this DifficultyLevel difficulty)
    {
        return difficulty >= DifficultyLevel.HARD;
    }
}
