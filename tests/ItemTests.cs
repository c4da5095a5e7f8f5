/*
 * Checks the item rules of the game in three ways: through whole games built by Support, through
 * single test items from TestUtils, and through a scripted MassiveItemTest run. Each game starts
 * with NewGame, which calls Support.Start first, so every test gets a reset engine, a fresh
 * persistent folder and the same random seed. Customers come from Bring, and the task tests hire
 * an employee through Hire. Several tests end by checking that the shared Engine.Errors list
 * stayed empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Items: the starting inventory, sellers' and pawners' items, item tasks, encounter effects on items, and the price,
/// estimate and task rules of Item, InventoryItem and InventoryItemTaskTypeMethods.
/// </summary>
public class ItemTests
{
    /// <summary>
    /// Support.Start must run before Support.NewGame, because it resets the engine and adds the
    /// DatabaseManager that the new game reads. HARD fixes the starting item count that the first
    /// test checks.
    /// </summary>
    private static Game NewGame(string nickname = "Tester")
    {
        Support.Start();
        return Support.NewGame(DifficultyLevel.HARD, nickname);
    }

    /// <summary>
    /// Hires at level 1 unless told otherwise. The task test hires before each CreateTask, so an
    /// employee of the task's type is in the shop when the task is made.
    /// </summary>
    private static Employee Hire(Game game, EmployeeType type, int level = 1)
    {
        var employee = new Employee { Type = type, Level = level, Generality = DatabaseManager.Instance.DataService.GetRandomGenerality() };
        game.HireEmployee(employee);
        return employee;
    }

    /// <summary>
    /// A customer who brings an item, as the shop queue gets one, estimated with the given competence.
    /// </summary>
    private static Customer Bring(Game game, CustomerType type, int competence)
    {
        // Generates the customer first and then gives it an item. The competence passed in sets
        // how close the item's estimate comes to its final price.
        var customer = CustomerGeneratorService.GenerateNewCustomer(game.FameLevel, game.Shop, 0, false, type);
        CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(customer, game.FameLevel, game.Difficulty, competence, 0, false, 0f, 0f);
        return customer;
    }

    [Fact]
    public void StartingInventoryHoldsTheExpertEstimatedRewardAndTheDifficultysItems()
    {
        var inventory = NewGame().Shop.Inventory;

        // The one extra item is the reward at index 0. It is estimated by an expert, so its
        // estimate equals its final price exactly.
        Assert.Equal(1 + DifficultyLevel.HARD.GetStartingNumberOfItems(), inventory.Count);
        Assert.True(inventory[0].EstimatedByExpert);
        Assert.Equal(Rarity.RARE, inventory[0].Item.FinalRarity);
        Assert.Equal(inventory[0].Item.FinalPrice, inventory[0].EstimatedPrice);
        Assert.All(inventory, x => Assert.False(x.Item.Fake));
        Assert.All(inventory, x => Assert.True(x.EstimatedPrice > 0));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SellerBringsAnItemThePlayerEstimatesAndTheSellerPrices()
    {
        var game = NewGame();
        var customer = Bring(game, CustomerType.SELLER, 10);

        Assert.True(customer.HasInventoryItem);
        // At competence 10 the estimate is the final price run through
        // Utils.GetPriceRoundedByIncrement, so it has no random error.
        Assert.Equal(Utils.GetPriceRoundedByIncrement(customer.InventoryItem.Item.FinalPrice, true), customer.InventoryItem.EstimatedPrice);
        Assert.True(customer.EstimatedPrice > 0);
        // Five SELL-auction sellers are generated, and every one of them must bring an item of
        // RARE rarity or higher.
        Assert.All(CustomerGeneratorService.GenerateAuctionSellerCustomers(5, AuctionType.SELL, game.FameLevel, game.Difficulty, game.Shop, 0, 0f),
            x => Assert.True(x.InventoryItem.Item.FinalRarity >= Rarity.RARE));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PawnedItemStaysAWeekAndThePawnEndsOnTheSeventhMorning()
    {
        var game = NewGame();
        var item = Bring(game, CustomerType.PAWNER, 0).InventoryItem;
        long cash = game.Cash;

        // The player pays 100 at once. The pawn task costs 120, which is 20 more than the 100 paid
        // out.
        game.PawnStarted(item, 100, 100);

        Assert.Equal(cash - 100, game.Cash);
        Assert.True(item.IsPawned);
        Assert.Equal(120, item.Task.Cost);
        var task = item.Task;
        // Mornings 1 to 6 leave the item pawned. The seventh StartNewDay ends the pawn and puts
        // its task among the completed tasks.
        for (int day = 1; day < 7; day++)
        {
            game.StartNewDay();
            Assert.True(item.IsPawned);
        }
        game.StartNewDay();
        Assert.False(item.IsPawned);
        Assert.Contains(task, game.CompletedTasks);
    }

    [Fact]
    public void EstimateRestoreAndForgeTasksArePaidAndEndOnLaterMornings()
    {
        var game = NewGame("IDKFA");
        var inventory = game.Shop.Inventory;
        // Adds one fake item at the end of the inventory, and that item becomes the one to forge.
        game.ResolveEffect(Effect.ITEM_FAKE, "1");
        var toEstimate = inventory[1];
        var toRestore = inventory[2];
        var toForge = inventory.Last();
        toRestore.Item.ItemCondition = ItemCondition.TERRIBLE;
        // The competence-10 check happens before forging. After the forge task ends, the item is
        // no longer identified as fake.
        toForge.CheckFake(10);
        long cash = game.Cash;

        // Each pair hires its employee, creates a task for the item and adds it. Adding the task
        // takes its cost from the cash and records that cost as the item's Paid value.
        var tasks = new[] { (toEstimate, EmployeeType.EXPERT), (toRestore, EmployeeType.RESTORER), (toForge, EmployeeType.FORGER) }
            .Select(x => { Hire(game, x.Item2); var task = game.CreateTask(x.Item1.Id, x.Item2); game.AddTask(task); return task; }).ToList();

        Assert.Equal(cash - tasks.Sum(x => x.Cost), game.Cash);
        Assert.Equal(tasks.Select(x => x.Cost), new[] { toEstimate, toRestore, toForge }.Select(x => x.Paid));
        // At level 1, an estimate takes 2 mornings, and a restore or a forge takes 4 each. This
        // matches the duration table checked further down.
        Assert.Equal(new[] { 2, 4, 4 }, tasks.Select(x => x.Life));
        // The one expert is busy for as long as its task runs, so no expert is available.
        Assert.Null(game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.EXPERT));
        game.StartNewDay();
        game.StartNewDay();
        Assert.Single(game.CompletedTasks, tasks[0]);
        Assert.True(toEstimate.EstimatedByExpert);
        Assert.Equal(toEstimate.Item.FinalPrice, toEstimate.EstimatedPrice);
        game.StartNewDay();
        game.StartNewDay();
        // CompletedTasks now holds only the restore and forge tasks. The estimate task finished
        // two mornings earlier is no longer in the list.
        Assert.Equal(tasks.Skip(1), game.CompletedTasks);
        Assert.Equal(ItemCondition.VERY_GOOD, toRestore.Item.ItemCondition);
        Assert.False(toForge.IdentifiedAsFake);
        Assert.All(inventory, x => Assert.False(x.HasTask));
    }

    [Fact]
    public void EncounterEffectsAddDamageRepairAndRemoveItems()
    {
        var game = NewGame();
        var inventory = game.Shop.Inventory;
        int count = inventory.Count;

        // Adds a plain item, an EPIC item and a fake item, which makes three more items in all.
        game.ResolveEffect(Effect.ITEM, "1");
        game.ResolveEffect(Effect.ITEM_RARITY_ADD_1, "EPIC");
        Assert.Equal(Rarity.EPIC, inventory.Last().Item.FinalRarity);
        game.ResolveEffect(Effect.ITEM_FAKE, "1");
        Assert.True(inventory.Last().Item.Fake);
        Assert.Equal(count + 3, inventory.Count);

        // Every item is set to GOOD, so the single damage step can be found by its condition.
        inventory.ForEach(x => x.Item.ItemCondition = ItemCondition.GOOD);
        game.ResolveEffect(Effect.ITEM_DAMAGE, "1");
        Assert.Single(inventory, x => x.Item.ItemCondition == ItemCondition.BAD);
        game.ResolveEffect(Effect.ITEM_REPAIR, "2");
        // The sum is compared with the all-GOOD total plus one, so the check does not depend on
        // which items the repair picked.
        Assert.Equal(inventory.Count * (int)ItemCondition.GOOD + 1, inventory.Sum(x => (int)x.Item.ItemCondition));

        game.ResolveEffect(Effect.ITEM_RARITY_REMOVE_1, "EPIC");
        Assert.DoesNotContain(inventory, x => x.Item.FinalRarity == Rarity.EPIC);
        int fakes = inventory.Count(x => x.Item.Fake);
        // A negative argument removes one fake item instead of adding one.
        game.ResolveEffect(Effect.ITEM_FAKE, "-1");
        Assert.Equal(fakes - 1, inventory.Count(x => x.Item.Fake));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PriceFollowsRarityYearConditionFeaturesAndForcedPrice()
    {
        // A forced price of 0 lets the price come from the item's attributes. The nonzero forced
        // price at the end overrides even MYTHIC rarity.
        var item = TestUtils.GetTestItem(0, Rarity.COMMON);
        long price = item.FinalPrice;

        Assert.True(price > 0);
        Assert.True(TestUtils.GetTestItem(0, Rarity.UNCOMMON).FinalPrice > price);
        // Worked factors: the earliest year doubles the price, VERY_GOOD takes it from 2x to 8x,
        // faking leaves it unchanged, and a RARE context lifts it to 20x.
        item.ProductionYear = item.BaseItem.YearMin;
        Assert.Equal(2 * price, item.FinalPrice);
        item.ItemCondition = ItemCondition.VERY_GOOD;
        Assert.Equal(8 * price, item.FinalPrice);
        // A fresh COMMON item is used here. For a price of 100, the expected restorer cost is
        // RoundToInt(90), which is 90.
        Assert.Equal(Mathf.RoundToInt(3 * price * 0.3f), EmployeeType.RESTORER.GetEmployeeTaskCost(TestUtils.GetTestItem(0, Rarity.COMMON)));
        item.Fake = true;
        Assert.Equal(8 * price, item.FinalPrice);
        item.Context = new ItemContext { Id = 1, Rarity = Rarity.RARE };
        Assert.Equal(Rarity.RARE, item.FinalRarity);
        Assert.Equal(20 * price, item.FinalPrice);
        Assert.Equal(1234, TestUtils.GetTestItem(1234, Rarity.MYTHIC).FinalPrice);
    }

    [Fact]
    public void EstimatesFollowCompetenceExpertsAndInsight()
    {
        var item = TestUtils.GetTestInventoryItem(10000, Rarity.RARE);

        // At competence 10 the estimate is exact.
        item.Estimate(10, false);
        Assert.Equal(10000, item.EstimatedPrice);
        // Fifty random rounds check the bounds. Competence 0 stays within 50 percent of 10000, and
        // with the second argument true it stays within 75 percent.
        for (int i = 0; i < 50; i++)
        {
            item.Estimate(0, false);
            Assert.InRange(item.EstimatedPrice, 5000, 15000);
            item.Estimate(0, true);
            Assert.InRange(item.EstimatedPrice, 2500, 17500);
        }
        item.CheckFake(10);
        Assert.False(item.IdentifiedAsFake);

        long previous = item.EstimatedPrice;
        // The first quick estimate succeeds, keeps the old value as PreviousEstimatedPrice and
        // narrows the estimate to within 10 percent. A second quick estimate is refused.
        Assert.True(item.QuickEstimate());
        Assert.Equal(previous, item.PreviousEstimatedPrice);
        Assert.InRange(item.EstimatedPrice, 9000, 11000);
        Assert.False(item.QuickEstimate());

        var fake = TestUtils.GetTestInventoryItem(10000, Rarity.RARE);
        fake.Item.Fake = true;
        // Competence 0 misses the fake. The expert estimate then identifies it while keeping the
        // 10000 estimate, and a quick estimate is refused afterwards.
        fake.CheckFake(0);
        Assert.False(fake.IdentifiedAsFake);
        fake.ExpertEstimate();
        Assert.True(fake.IdentifiedAsFake);
        Assert.Equal(10000, fake.EstimatedPrice);
        Assert.False(fake.QuickEstimate());
    }

    [Fact]
    public void ConditionChangesStayInRangeAndMoveAKnownPrice()
    {
        var item = TestUtils.GetTestInventoryItem(0, Rarity.COMMON);
        // The condition change stops at TERRIBLE. The estimate stays 0 because the item has not
        // been estimated yet.
        item.ChangeItemCondition(-1, 10);
        Assert.Equal(ItemCondition.TERRIBLE, item.Item.ItemCondition);
        Assert.Equal(0, item.EstimatedPrice);

        item.ExpertEstimate();
        // A change of +5 stops at VERY_GOOD. Once the item is expert-estimated, its estimate
        // follows the final price, and the fully restored item can no longer be repaired.
        item.ChangeItemCondition(5, 0);
        Assert.Equal(ItemCondition.VERY_GOOD, item.Item.ItemCondition);
        Assert.Equal(item.Item.FinalPrice, item.EstimatedPrice);
        Assert.False(item.CanBeRepaired);
    }

    [Fact]
    public void TaskDurationsShortenWithLevelAndATreasureDoublesThePrice()
    {
        var item = TestUtils.GetTestInventoryItem(0, Rarity.COMMON);
        Assert.Equal(new[] { 3, 2, 1, 1 }, Enumerable.Range(0, 4).Select(level => InventoryItemTaskType.ESTIMATE.GetTaskDuration(level, item.Item)));
        Assert.Equal(new[] { 4, 3 }, new[] { 1, 2 }.Select(level => InventoryItemTaskType.RESTORE.GetTaskDuration(level, item.Item)));
        // The pawn return always takes 7 days, even at level 3.
        Assert.Equal(7, InventoryItemTaskType.PAWN_RETURN.GetTaskDuration(3, item.Item));

        long price = item.Item.FinalPrice;
        // The task lasts 2 days. The first consumed day returns false, and the second returns
        // true, completes the task and doubles the estimate.
        item.AddTask(new InventoryItemTask(InventoryItemTaskType.ESTIMATE_WITH_TREASURE, null, item.Id, 2, 0));
        Assert.False(item.ConsumeTaskDay(0));
        Assert.True(item.ConsumeTaskDay(0));
        Assert.Equal(2 * price, item.EstimatedPrice);
        Assert.False(item.HasTask);
    }

    [Fact]
    public void MassiveItemTestReportsEveryFameLevelWithoutErrors()
    {
        Support.Start();
        var output = new StringWriter();
        var console = Console.Out;
        // MassiveItemTest reports through the console, so the output is captured here and put back
        // in the finally block even if the run throws.
        Console.SetOut(output);
        try
        {
            var test = new GameObject("MassiveItemTest").AddComponent<MassiveItemTest>();
            test.go = true;
            test.numberOfIterations = 20;
            Engine.RunFrames(1);
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Empty(Engine.Errors);
        foreach (FameLevel fameLevel in Enum.GetValues(typeof(FameLevel)))
        {
            // The trailing space keeps one level's name from matching another level whose name
            // starts with it.
            Assert.Contains("Generated 20 items for progressionLevel " + fameLevel + " ", output.ToString());
        }
    }
}
