/*
 * Checks the core model through Game by driving it day by day with StartNewDay, ShowEndDay and
 * CompleteEndDay, then asserting on cash, skills, charges, endings and statistics. xUnit builds a
 * new instance for each test, so the constructor's Support.Start gives each test a reset engine, a
 * fresh persistent folder and the fixed random seed. Two tests capture the console to read what
 * scripted components print. The last test checks that catalogue unlocks are saved and can be
 * loaded back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the core model through Game: skills, employees and their charges, the weekly rent, the
/// endings, the statistics periods and the catalogue unlocks kept across games.
/// </summary>
public class ModelTests
{
    public ModelTests()
    {
        Support.Start();
    }

    /// <summary>
    /// Picks the incrementable skill with the lowest current value. First throws if no skill can be
    /// raised.
    /// </summary>
    private static PlayerSkill LowestSkill(Game game)
    {
        return Enum.GetValues(typeof(PlayerSkill)).Cast<PlayerSkill>().Where(game.Player.IsSkillIncrementable).OrderBy(game.Player.GetSkillValue).First();
    }

    [Fact]
    public void SimulatedGamePlaysToAnEnding()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        try
        {
            // The simulator prints a line for each ended cycle. The pattern accepts any of the
            // three endings reached on any day.
            Console.SetOut(log);
            GameSimulatorTest simulator = new GameObject("GameSimulatorTest").AddComponent<GameSimulatorTest>();
            simulator.go = true;
            UnityStandIn.Engine.RunFrames(1);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Matches("Cycle #0 ended at day [0-9]+ with ending (WIN_CASH|WIN_DAYS|LOSE_CASH)", log.ToString());
        Assert.Empty(UnityStandIn.Engine.Errors);
    }

    [Fact]
    public void IncrementPlayerSkillByOnePaysThePriceAndRaisesFameAtTheThreshold()
    {
        Game game = Support.NewGame();
        // This cash keeps skill prices from ever blocking the loop below.
        game.EarnFromBank(10000000);
        FameLevel next = game.FameLevel + 1;
        // One skill step is one fame point: the step that reaches the next threshold reports the new level.
        while (game.FamePoints < next.GetMinimumPointsForLevel() - 1)
        {
            // No step below the threshold reports a new fame level.
            Assert.False(game.IncrementPlayerSkillByOne(LowestSkill(game)));
        }
        PlayerSkill skill = LowestSkill(game);
        int value = game.Player.GetSkillValue(skill);
        int price = game.Player.GetSkillIncrementPrice(skill);
        long cash = game.Cash;

        Assert.True(game.IncrementPlayerSkillByOne(skill));

        Assert.Equal(value + 1, game.Player.GetSkillValue(skill));
        Assert.Equal(cash - price, game.Cash);
        Assert.Equal(next, game.FameLevel);
    }

    [Fact]
    public void SkillPriceGrowsWithTheValueUpToTheMaximum()
    {
        // The constructor order is nickname, charisma, competence, insight, luck, reputation and
        // avatar id, so LUCK starts at 0.
        Player player = new Player("Tester", 0, 0, 0, 0, 50, 1);
        int lastPrice = 0;
        while (player.IsSkillIncrementable(PlayerSkill.LUCK))
        {
            Assert.True(player.GetSkillIncrementPrice(PlayerSkill.LUCK) > lastPrice);
            lastPrice = player.GetSkillIncrementPrice(PlayerSkill.LUCK);
            player.IncrementSkillByOne(PlayerSkill.LUCK);
        }
        Assert.Equal(Player.MAXIMUM_SKILL_VALUE, player.GetSkillValue(PlayerSkill.LUCK));
        // Raising a skill already at the maximum leaves it there.
        player.IncrementSkillByOne(PlayerSkill.LUCK);
        Assert.Equal(Player.MAXIMUM_SKILL_VALUE, player.GetSkillValue(PlayerSkill.LUCK));
    }

    [Fact]
    public void CheatNicknameRaisesEverySkillToSevenAndMovesToShopSeven()
    {
        Game game = Support.NewGame(DifficultyLevel.NORMAL, "idkfa");

        Assert.All(Enum.GetValues(typeof(PlayerSkill)).Cast<PlayerSkill>(), x => Assert.True(game.Player.GetSkillValue(x) >= 7));
        Assert.Equal(7, game.Shop.BaseShop.Id);
        Assert.Equal(100, game.Player.Reputation);
    }

    [Fact]
    public void HiredClerkBoostsCharismaUntilFiredForAWeekOfWages()
    {
        Game game = Support.NewGame();
        int charisma = game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA);
        // The clerk's level is added to the player's actual charisma, so level 2 gives +2 until
        // the clerk is fired.
        Employee clerk = new Employee { Generality = DatabaseManager.Instance.DataService.GetRandomGenerality(), Type = EmployeeType.CLERK, Level = 2 };

        game.HireEmployee(clerk);
        Assert.Equal(charisma + 2, game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA));

        long cash = game.Cash;
        // Firing returns a message naming the clerk and costs one week of the clerk's wages.
        string fired = game.FireEmployee(clerk);

        Assert.Contains(clerk.Generality.Name, fired);
        Assert.False(game.Shop.HasEmployee);
        Assert.Equal(cash - clerk.WeeklyCost, game.Cash);
        Assert.Equal(charisma, game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA));
    }

    [Fact]
    public void ChargesComeBackEachMorningByLevel()
    {
        Game game = Support.NewGame();
        game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, FameLevel.NOVICE, EmployeeType.EXPERT));
        game.HireEmployee(new Employee { Generality = DatabaseManager.Instance.DataService.GetRandomGenerality(), Type = EmployeeType.BRAINWASHER, Level = 3 });
        // Charges stay 0 after hiring until the next StartNewDay sets them.
        Assert.Equal(0, game.Shop.ExpertCharges);

        game.StartNewDay(false);
        Assert.Equal(1, game.Shop.ExpertCharges);
        Assert.Equal(3, game.Shop.BrainwashCharges);

        Assert.True(game.PerformExpertQuickEstimate(game.Shop.Inventory.First(x => !x.EstimatedByExpert)));
        // The quick estimate uses the expert's one charge, and brainwashing 2 leaves 1 of 3.
        game.ConsumeBrainwashCharge(2);
        Assert.False(game.Shop.HasExpertCharges);
        Assert.Equal(1, game.Shop.BrainwashCharges);

        // The next morning resets the charges to 1 and 3 instead of adding to what is left.
        game.StartNewDay(false);
        Assert.Equal(1, game.Shop.ExpertCharges);
        Assert.Equal(3, game.Shop.BrainwashCharges);
    }

    [Fact]
    public void RentAndWagesAreChargedOnTheLastDayOfEachWeekOnly()
    {
        Game game = Support.NewGame();
        game.HireEmployee(new Employee { Generality = DatabaseManager.Instance.DataService.GetRandomGenerality(), Type = EmployeeType.ANALYST, Level = 1 });
        // The weekly cost is the shop's rent plus a level 1 analyst's wage.
        long weeklyCost = game.Shop.BaseShop.WeeklyCost + EmployeeType.ANALYST.GetWeeklyCost(1);
        Assert.Equal(weeklyCost, game.Shop.GetTotalWeeklyCost());

        for (int day = 1; day <= 14; day++)
        {
            game.StartNewDay(false);
            // Cash is read after the morning, so only the end-of-day charge is compared: it falls
            // on days 7 and 14 only.
            long cash = game.Cash;
            game.ShowEndDay();
            game.CompleteEndDay();
            Assert.Equal(day % 7 == 0 ? cash - weeklyCost : cash, game.Cash);
        }
    }

    [Fact]
    public void DayLimitEndsTheGame()
    {
        Game game = Support.NewGame();
        // The ending stays NONE on every day before 5040 and turns to WIN_DAYS when that day is
        // reached.
        while (game.Day < 5040)
        {
            game.StartNewDay(false);
            game.CompleteEndDay();
            Assert.Equal(game.Day < 5040 ? EndGameType.NONE : EndGameType.WIN_DAYS, game.GameEnding);
        }
    }

    [Fact]
    public void TwoNegativeWeeksInARowLoseTheGame()
    {
        Game game = Support.NewGame();
        // Paying one more than the cash leaves it at -1. The grace period begins at the end of day
        // 7, and the loss comes on day 14.
        game.PayForBank(game.Cash + 1);
        for (int day = 1; day <= 14; day++)
        {
            game.StartNewDay(false);
            game.ShowEndDay();
            game.CompleteEndDay();
            Assert.Equal(day >= 7, game.LoseGameGracePeriod);
            Assert.Equal(day == 14 ? EndGameType.LOSE_CASH : EndGameType.NONE, game.GameEnding);
        }
    }

    [Fact]
    public void TimedEffectsRunOutEachMorningButAQuestStays()
    {
        Game game = Support.NewGame();
        // The 20 customer modifier lasts one day and is gone after one morning. The 10 price
        // modifier with duration -1 is still active, read as 0.1.
        game.ResolveEffect(Effect.MOD_CUSTOMERS, "20", 1);
        game.ResolveEffect(Effect.MOD_ITEM_PRICES, "10", -1);
        game.StartNewDay(false);
        Assert.Equal(0f, game.GetActiveEncounterEffectCustomerQueueModifier());
        Assert.Equal(0.1f, game.GetActiveEncounterEffectItemPriceModifier());
    }

    [Fact]
    public void StatisticsStartAgainWhenTheirPeriodEnds()
    {
        Game game = Support.NewGame();
        // An empty GameStats gives the baseline text the periods are compared with.
        string empty = new GameStats().DailyStatsText();
        game.StartNewDay(false);
        InventoryItem item = game.Shop.Inventory.First();
        game.Sell(item, 1234);
        string afterSale = game.GameStats.DailyStatsText();
        Assert.NotEqual(empty, afterSale);
        Assert.Equal(afterSale, game.GameStats.WeeklyStatsText());

        // Ending the day clears the daily figures but keeps the week's sale.
        game.CompleteEndDay();
        Assert.Equal(empty, game.GameStats.DailyStatsText());
        Assert.Equal(afterSale, game.GameStats.WeeklyStatsText());

        // After day 7 ends, the weekly figures start again, while the monthly and whole-game
        // figures still hold the sale.
        while (game.Day < 7)
        {
            game.StartNewDay(false);
            game.CompleteEndDay();
        }
        Assert.Equal(empty, game.GameStats.WeeklyStatsText());
        Assert.Equal(afterSale, game.GameStats.MonthlyStatsText());
        Assert.Equal(afterSale, game.GameStats.GameStatsText());
    }

    [Fact]
    public void ItemsOwnedUnlockTheirCatalogueEntryAcrossGames()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.StartNewGame("Tester", DatabaseManager.Instance.DataService.GetAvatar(1), DifficultyLevel.NORMAL);
        // Starting a game unlocks the base items of its starting inventory in the lifetime stats.
        // After the day ends, the stats loaded back from the persistent folder still show the
        // unlock.
        int baseItemId = manager.Game.Shop.Inventory.First().Item.BaseItem.Id;
        Assert.True(manager.LifetimeStats.IsBaseItemUnlocked(baseItemId));

        manager.CompleteEndDay();
        Assert.True(SaveService.LoadLifetimeStats().IsBaseItemUnlocked(baseItemId));
    }
}
