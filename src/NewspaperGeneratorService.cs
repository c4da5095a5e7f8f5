/*
 * Produces the random content of a daily newspaper issue and schedules auctions. Employee ads draw
 * two or three active and two or three passive employees of distinct types. Articles are drawn
 * without repetition from a fixed id range, and tips are built from a random or a fixed id.
 * GenerateNextAuctionDay picks a day inside an upcoming week from a per-type weekday window, and
 * GenerateItemsNumberForAuction sizes the lot carried by an AuctionEvent. Nothing is kept between
 * calls; all settings live in the constants.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public static class NewspaperGeneratorService
{
    /// <summary>
    /// Count passed to GetRandomIndexForTable when drawing a random daily tip id.
    /// </summary>
    private const int TOTAL_NUMBER_OF_DAILY_TIPS = 25;
    public const int LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID = -1;

    /// <summary>
    /// Article ids are drawn from 1 to this value inclusive.
    /// </summary>
    private const int TOTAL_NUMBER_OF_ARTICLES = 70;

    private const float TWO_ACTIVE_NPC_AD_WEIGHT = 80f;
    private const float THREE_ACTIVE_NPC_AD_WEIGHT = 20f;

    private const float TWO_PASSIVE_NPC_AD_WEIGHT = 80f;
    private const float THREE_PASSIVE_NPC_AD_WEIGHT = 20f;


    /// <summary>
    /// BUY and STORAGE use -1, so the first-time branch in GenerateNextAuctionDay (currentDay &lt;=
    /// this value) is skipped for any day of 0 or more. SELL uses 7, so for days up to 7 its
    /// schedule is based on day 7 instead of the current day.
    /// </summary>
    private const int DAYS_WITHOUT_AUCTION_BUY = -1;

    private const int AUCTION_BUY_MIN_ITEMS_NUMBER = 2;
    private const int AUCTION_BUY_MAX_ITEMS_NUMBER = 4;

    /// <summary>
    /// Weekday windows are inclusive on both ends and are offsets within a week where 1 is its
    /// first day, as applied in GenerateNextAuctionDay.
    /// </summary>
    private const int AUCTION_BUY_MIN_WEEK_DAY = 2;
    private const int AUCTION_BUY_MAX_WEEK_DAY = 5;

    private const int DAYS_WITHOUT_AUCTION_STORAGE = -1;

    private const int AUCTION_STORAGE_MIN_ITEMS_NUMBER = 3;
    private const int AUCTION_STORAGE_MAX_ITEMS_NUMBER = 4;

    private const int AUCTION_STORAGE_MIN_WEEK_DAY = 7;
    private const int AUCTION_STORAGE_MAX_WEEK_DAY = 7;

    private const int DAYS_WITHOUT_AUCTION_SELL = 7;

    private const int AUCTION_SELL_MIN_WEEK_DAY = 1;
    private const int AUCTION_SELL_MAX_WEEK_DAY = 1;


    /// <summary>
    /// Each loop removes the chosen type from its list, so no two active employees, and no two
    /// passive ones, share a type. Each type list needs at least as many entries as the count drawn
    /// for it, which is at most 3.
    /// </summary>
    public static List<Employee> GetEmployeesForNewspaperArticles(FameLevel fameLevel)
    {
        List<Employee> employees = new List<Employee>();

        int numberOfActiveEmployees = GetRandomNumberOfEmployeeForNewspaperArticles(true);
        int numberOfPassiveEmployees = GetRandomNumberOfEmployeeForNewspaperArticles(false);

        List<EmployeeType> activeEmployeeTypeList = EmployeeTypeMethods.GetEmployeeTypeList(true);
        List<EmployeeType> passiveEmployeeTypeList = EmployeeTypeMethods.GetEmployeeTypeList(false);

        for (int i = 1; i <= numberOfActiveEmployees; i++)
        {
            int typeIndex = Utils.GetRandomIndexForList(activeEmployeeTypeList.Count);
            employees.Add(EmployeeGeneratorService.GenerateNewEmployee(true, fameLevel,
                activeEmployeeTypeList.ElementAt(typeIndex)));
            activeEmployeeTypeList.RemoveAt(typeIndex);
        }

        for (int i = 1; i <= numberOfPassiveEmployees; i++)
        {
            int typeIndex = Utils.GetRandomIndexForList(passiveEmployeeTypeList.Count);
            employees.Add(EmployeeGeneratorService.GenerateNewEmployee(false, fameLevel,
                passiveEmployeeTypeList.ElementAt(typeIndex)));
            passiveEmployeeTypeList.RemoveAt(typeIndex);
        }

        return employees;
    }

    /// <summary>
    /// Adds 2 to the choice RandomChoiceFollowingDistribution makes over the 80/20 weights. The
    /// list is built from the active constants, which have the same values as the passive ones.
    /// </summary>
    private static int GetRandomNumberOfEmployeeForNewspaperArticles(bool isActive)
    {
        List<float> weights = new List<float>();
        weights.Add(TWO_ACTIVE_NPC_AD_WEIGHT);
        weights.Add(THREE_ACTIVE_NPC_AD_WEIGHT);

        return 2 + RandomFromDistribution.RandomChoiceFollowingDistribution(weights);
    }

    public static ArticleDailyTip GenerateRandomArticleDailyTip()
    {
        return new ArticleDailyTip(Utils.GetRandomIndexForTable(TOTAL_NUMBER_OF_DAILY_TIPS));
    }

    /// <summary>
    /// Uses the public id -1, so callers can recognise this tip by comparing its id with
    /// LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID.
    /// </summary>
    public static ArticleDailyTip GetLoseGameGracePeriodDailyTip()
    {
        return new ArticleDailyTip(LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID);
    }

    public static List<Article> GenerateRandomArticleList(int numberOfArticles)
    {
        List<Article> result = new List<Article>();

        // Zero or negative counts log an error and return an empty list instead of entering the
        // draw loop.
        if (numberOfArticles <= 0)
        {
            Debug.LogError("Asking for " + numberOfArticles + " Random articles...");
            return result;
        }

        List<int> availableArticles = new List<int>();
        for (int i = 1; i <= TOTAL_NUMBER_OF_ARTICLES; i++)
        {
            availableArticles.Add(i);
        }

        // Draws without replacement: each picked id is removed from the pool, so the result holds
        // distinct ids in random order.
        while (result.Count != numberOfArticles)
        {
            int index = Utils.GetRandomIndexForList(availableArticles.Count);
            result.Add(new Article(availableArticles.ElementAt(index)));
            availableArticles.RemoveAt(index);
        }

        return result;
    }

    public static int GenerateNextAuctionDay(int currentDay, AuctionType auctionType)
    {
        int nextAuctionDay;

        // For an unhandled auction type both bounds stay at 0 and the threshold stays at -1.
        // Random.Range(0, 1) then gives 0, and the day lands one before the next week's first day.
        int minimumWeekDay = 0;
        int maximumWeekDay = 0;
        int daysWithoutAuction = -1;

        switch (auctionType)
        {
            case AuctionType.BUY:
                minimumWeekDay = AUCTION_BUY_MIN_WEEK_DAY;
                maximumWeekDay = AUCTION_BUY_MAX_WEEK_DAY;
                daysWithoutAuction = DAYS_WITHOUT_AUCTION_BUY;
                break;
            case AuctionType.STORAGE:
                minimumWeekDay = AUCTION_STORAGE_MIN_WEEK_DAY;
                maximumWeekDay = AUCTION_STORAGE_MAX_WEEK_DAY;
                daysWithoutAuction = DAYS_WITHOUT_AUCTION_STORAGE;
                break;
            case AuctionType.SELL:
                minimumWeekDay = AUCTION_SELL_MIN_WEEK_DAY;
                maximumWeekDay = AUCTION_SELL_MAX_WEEK_DAY;
                daysWithoutAuction = DAYS_WITHOUT_AUCTION_SELL;
                break;
            default:
                Debug.LogError("GenerateNextAuctionDay " + auctionType + " does not know how to initialize");
                break;
        }

        // Random.Range with int bounds excludes the maximum, hence the +1. BUY yields 2 to 5,
        // while STORAGE and SELL have equal bounds and always yield 7 and 1.
        int randomWeekDay = Random.Range(minimumWeekDay, maximumWeekDay + 1);

        // The week's first day plus randomWeekDay minus 1 maps weekday 1 to that first day itself.
        // For example, if GetNextFirstDayOfWeek returns 8 and weekday 3 is drawn, the auction
        // falls on day 10.
        if (currentDay <= daysWithoutAuction)
        {
            nextAuctionDay = Utils.GetNextFirstDayOfWeek(daysWithoutAuction) - 1 + randomWeekDay;
            Debug.Log("GenerateNextAuctionDay " + auctionType + " - FIRST TIME: " + nextAuctionDay);
        }
        else
        {
            nextAuctionDay = Utils.GetNextFirstDayOfWeek(currentDay) - 1 + randomWeekDay;
            Debug.Log("GenerateNextAuctionDay " + auctionType + ": " + nextAuctionDay);
        }

        return nextAuctionDay;
    }

    /// <summary>
    /// The item count comes from GenerateItemsNumberForAuction, so SELL events carry -1.
    /// </summary>
    public static AuctionEvent GenerateAuctionEvent(AuctionType auctionType)
    {
        return new AuctionEvent { AuctionType = auctionType, ItemsNumber = GenerateItemsNumberForAuction(auctionType) };
    }

    /// <summary>
    /// BUY lots hold 2 to 4 items and STORAGE lots hold 3 to 4. SELL returns -1, and unknown types
    /// return 0 after logging an error.
    /// </summary>
    public static int GenerateItemsNumberForAuction(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY:
                return Random.Range(AUCTION_BUY_MIN_ITEMS_NUMBER, AUCTION_BUY_MAX_ITEMS_NUMBER + 1);
            case AuctionType.STORAGE:
                return Random.Range(AUCTION_STORAGE_MIN_ITEMS_NUMBER, AUCTION_STORAGE_MAX_ITEMS_NUMBER + 1);
            case AuctionType.SELL:
                return -1;
            default:
                Debug.LogError("GenerateItemsNumberForAuction " + auctionType + " does not know how to calculate");
                return 0;
        }
    }
}
