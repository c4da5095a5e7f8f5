using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// The tablet's jobs in the morning, through its sections and the windows they open: a skill, a new
/// shop, an employee hired and fired, an item locked, trashed and given to the expert, the options;
/// with the cases refused for lack of cash, of slots, or outside the morning.
/// </summary>
public class TabletTests
{
    private readonly Game game;
    private readonly TabletCanvas tablet;
    private readonly TabletSectionSelection home;

    public TabletTests()
    {
        game = Screens.StartGame();
        game.GamePhase = GamePhase.StartDay;
        tablet = AddTablet();
        home = tablet.GetComponentInChildren<TabletSectionSelection>();
        Engine.RunFrames(1);
    }

    /// <summary>
    /// The tablet as the host adds it, with what the host cannot guess: the items section's panel
    /// and its cells.
    /// </summary>
    private static TabletCanvas AddTablet()
    {
        var tablet = (TabletCanvas)Support.Add("TabletCanvas,Animator");
        var items = tablet.GetComponentInChildren<TabletItemsSection>();
        Host.Values.Assign(items, "infoPanelInventory", "+InfoPanelInventory");
        Transform cells = items.transform.Cast<Transform>().First(x => x.name == "inventoryItemAssetList");
        for (int i = 0; i < 6; i++)
        {
            Host.Scene.ChildFor(cells, "cell" + i, typeof(InventoryItemAsset), "InventoryItemAsset");
        }
        return tablet;
    }

    /// <summary>
    /// Whether the section's buttons of that kind can be clicked.
    /// </summary>
    private static bool[] Enabled<T>(Component section) where T : Component
    {
        return section.GetComponentsInChildren<T>().Select(x => x.GetComponent<Button>().interactable).ToArray();
    }

    [Fact]
    public void ASkillIsBoughtWithEnoughCash()
    {
        home.PlayerSectionButton();
        var section = tablet.GetComponentInChildren<TabletPlayerSection>();
        long cash = game.Cash;
        int price = game.Player.GetSkillIncrementPrice(PlayerSkill.CHARISMA);
        int charisma = game.Player.GetSkillValue(PlayerSkill.CHARISMA);

        section.IncrementCharismaButton();
        Screens.Click(0);

        Assert.Equal(charisma + 1, game.Player.GetSkillValue(PlayerSkill.CHARISMA));
        Assert.Equal(cash - price, game.Cash);

        game.PayForShop(game.Cash);
        home.PlayerSectionButton();
        Assert.All(Enabled<TabletButton>(section), Assert.False);
    }

    [Fact]
    public void TheNextShopIsBought()
    {
        BaseShop next = DatabaseManager.Instance.DataService.GetNextBaseShop(game.Shop.BaseShop);
        long cash = game.Cash;
        home.ShopSectionButton();
        var section = tablet.GetComponentInChildren<TabletShopSection>();

        section.UpgradeShopButton();
        section.BuyNewShop();
        Screens.Click(0);

        Assert.Equal(next.Id, game.Shop.BaseShop.Id);
        Assert.Equal(cash - next.RentCost, game.Cash);
    }

    [Fact]
    public void AnEmployeeIsHiredUntilTheSlotsAreFullAndFired()
    {
        var ads = Enumerable.Range(0, 2).Select(i => (NewspaperAd)Support.Add("NewspaperAd")).ToList();
        var employees = ads.Select(ad => EmployeeGeneratorService.GenerateNewRandomHirableEmployee(game.Shop, 1)).ToList();
        for (int i = 0; i < ads.Count; i++)
        {
            ads[i].Initialize(employees[i], null);
            ads[i].AdButton();
            Screens.Click(0);
        }

        // The starting shop has one employee slot: the second ad cannot be taken up.
        Assert.Equal(new[] { employees[0] }, game.Shop.Employees);
        Assert.True(AllWindowsCanvas.Instance.IsWindowOpen);
        Screens.Click(1);

        long cash = game.Cash;
        home.EmployeesSectionButton();
        tablet.GetComponentInChildren<TabletEmployeesSection>().EmployeeButton();
        Screens.Click(0);

        Assert.Empty(game.Shop.Employees);
        Assert.Equal(cash - employees[0].WeeklyCost, game.Cash);
    }

    [Fact]
    public void AnItemIsLockedGivenToTheExpertAndTrashed()
    {
        game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, game.FameLevel, EmployeeType.EXPERT));
        home.ItemsSectionButton();
        var panel = tablet.GetComponentInChildren<InfoPanelInventory>();
        InventoryItem first = game.Shop.Inventory[0];
        InventoryItem second = game.Shop.Inventory.First(x => !x.EstimatedByExpert && x != first);
        long cash = game.Cash;

        panel.LockButton();
        panel.TrashButton();
        Screens.Click(0);
        Assert.True(first.Locked);
        Assert.DoesNotContain(first, game.Shop.Inventory);

        tablet.GetComponentInChildren<TabletItemsSection>().ShowItems(second.Id);
        panel.EstimateButton();
        Screens.Click(0);
        Assert.True(second.HasTask);
        Assert.Equal(cash - second.Task.Cost, game.Cash);
        Assert.False(tablet.IsItemTrashable(second));

        // Out of the morning every action on the items is refused.
        game.GamePhase = GamePhase.MainGame;
        tablet.InitializeItemsSection();
        tablet.GetComponentInChildren<TabletItemsSection>().ShowItems(game.Shop.Inventory.First(x => !x.HasTask).Id);
        Assert.All(Enabled<ItemButton>(panel), Assert.False);
    }

    [Fact]
    public void TheOptionsStoreTheVolumes()
    {
        Screens.Press(KeyCode.Escape);
        var regulators = Screens.Window<OptionsWindow>().GetComponentsInChildren<VolumeRegulator>();

        regulators[0].VolumeChanged(0.3f);
        regulators[1].VolumeChanged(0.995f);
        Screens.Window<OptionsWindow>().GetComponentsInChildren<ChoiceButton>().Last().ClickButton();

        Assert.Equal(0.3f, OptionsService.EffectsVolume);
        Assert.Equal(1f, OptionsService.MusicVolume);
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);
    }

    [Fact]
    public void ClosingTheEveningStatisticsFinishesTheDay()
    {
        var endDay = (EndDayCanvas)Support.Add("EndDayCanvas,Animator");
        game.GamePhase = GamePhase.EndDay;

        tablet.EndDay();
        Assert.True(tablet.isTabletOpened);
        tablet.CloseTablet();

        Assert.Equal("finishEndDay", endDay.GetComponent<Animator>().Triggers.Last());
    }
}
