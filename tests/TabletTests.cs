/*
 * Drives the tablet and the screens before a game through the test host. Each TabletTests test
 * builds a fresh game in the morning phase with a tablet attached. It opens a section from the
 * home selection, calls a button handler, answers the confirmation window with Screens.Click, and
 * then checks the game's cash, shop, employees or items. Texts and Enabled read what the UI shows,
 * and FirstStartTests reuses Texts. FirstStartTests starts from the menu instead, adds the windows
 * it needs as prefabs, and runs one frame before acting.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// The tablet's jobs in the morning, through its sections and the windows they open: a skill, a new
/// shop, an employee hired and fired, a task stopped, an item locked, trashed, given to the expert and
/// scanned, the statistics and world pages, the help popups, the options; with the cases refused for
/// lack of cash, of slots, or outside the morning.
/// </summary>
public class TabletTests
{
    /// <summary>
    /// Rebuilt for every test, since xUnit creates a new instance of the class for each test.
    /// </summary>
    private readonly Game game;
    private readonly TabletCanvas tablet;
    private readonly TabletSectionSelection home;

    public TabletTests()
    {
        game = Screens.StartGame();
        // The morning phase; the items test later switches to MainGame to check that the same
        // actions are then refused.
        game.GamePhase = GamePhase.StartDay;
        tablet = AddTablet();
        home = tablet.GetComponentInChildren<TabletSectionSelection>();
        // One frame lets the tablet and its sections set themselves up before any test calls a
        // handler.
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
        // Fills the section's infoPanelInventory field with an InfoPanelInventory, which the item
        // tests later find through GetComponentInChildren.
        Host.Values.Assign(items, "infoPanelInventory", "+InfoPanelInventory");
        // First throws when the section has no direct child with that name, so the setup fails
        // here rather than in a test.
        Transform cells = items.transform.Cast<Transform>().First(x => x.name == "inventoryItemAssetList");
        // Each of the six cells is a child of the list carrying an InventoryItemAsset component.
        for (int i = 0; i < 6; i++)
        {
            Host.Scene.ChildFor(cells, "cell" + i, typeof(InventoryItemAsset), "InventoryItemAsset");
        }
        return tablet;
    }

    /// <summary>
    /// The texts shown by the component and its children.
    /// </summary>
    internal static string[] Texts(Component component)
    {
        // The asserts use this with Assert.Contains, so a check passes when any single text equals
        // the expected string exactly.
        return component.GetComponentsInChildren<TextMeshProUGUI>().Select(x => x.text).ToArray();
    }

    /// <summary>
    /// Whether the section's buttons of that kind can be clicked.
    /// </summary>
    private static bool[] Enabled<T>(Component section) where T : Component
    {
        // Each component of type T must also carry a Button, otherwise GetComponent gives nothing
        // and reading interactable fails.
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

        // Click(0) answers the confirmation with its first choice, which here makes the purchase.
        section.IncrementCharismaButton();
        Screens.Click(0);

        // For example, charisma 3 with a price of 200 and cash of 1000 must end at charisma 4 and
        // cash 800.
        Assert.Equal(charisma + 1, game.Player.GetSkillValue(PlayerSkill.CHARISMA));
        Assert.Equal(cash - price, game.Cash);

        // Paying the whole cash leaves zero, so the reopened section must disable every
        // TabletButton.
        game.PayForShop(game.Cash);
        home.PlayerSectionButton();
        Assert.All(Enabled<TabletButton>(section), Assert.False);
    }

    [Fact]
    public void TheNextShopIsBought()
    {
        // Read before the purchase replaces game.Shop.BaseShop.
        BaseShop next = DatabaseManager.Instance.DataService.GetNextBaseShop(game.Shop.BaseShop);
        long cash = game.Cash;
        home.ShopSectionButton();
        var section = tablet.GetComponentInChildren<TabletShopSection>();

        // Both handlers are called before the confirmation is answered.
        section.UpgradeShopButton();
        section.BuyNewShop();
        Screens.Click(0);

        Assert.Equal(next.Id, game.Shop.BaseShop.Id);
        // The cash taken is the new shop's RentCost, and the inventory slots become the new
        // shop's.
        Assert.Equal(cash - next.RentCost, game.Cash);
        Assert.Equal(next.InventorySlots, game.Shop.NumberOfTotalInventorySlots);
    }

    [Fact]
    public void AnEmployeeIsHiredUntilTheSlotsAreFullAndFired()
    {
        // Two newspaper ads, each offering a freshly generated hirable employee.
        var ads = Enumerable.Range(0, 2).Select(i => (NewspaperAd)Support.Add("NewspaperAd")).ToList();
        var employees = ads.Select(ad => EmployeeGeneratorService.GenerateNewRandomHirableEmployee(game.Shop, 1)).ToList();
        for (int i = 0; i < ads.Count; i++)
        {
            // Each ad is taken and confirmed in turn; the second one leaves a window open, checked
            // below.
            ads[i].Initialize(employees[i], null);
            ads[i].AdButton();
            Screens.Click(0);
        }

        // The starting shop has one employee slot: the second ad cannot be taken up.
        Assert.Equal(new[] { employees[0] }, game.Shop.Employees);
        Assert.True(AllWindowsCanvas.Instance.IsWindowOpen);
        // The second choice closes the window left open by the refused hire.
        Screens.Click(1);

        // Cash is read after the hire, so the check below isolates firing: a weekly cost of 300
        // from 5000 leaves 4700.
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
        // An expert is hired so that the panel's estimate can be given to one.
        game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, game.FameLevel, EmployeeType.EXPERT));
        home.ItemsSectionButton();
        var panel = tablet.GetComponentInChildren<InfoPanelInventory>();
        InventoryItem first = game.Shop.Inventory[0];
        // It must differ from the first item, which leaves the inventory when trashed.
        InventoryItem second = game.Shop.Inventory.First(x => !x.EstimatedByExpert && x != first);
        long cash = game.Cash;

        // Lock and then trash the item shown first: the asserts show it stays marked locked and
        // still leaves the inventory.
        panel.LockButton();
        panel.TrashButton();
        Screens.Click(0);
        Assert.True(first.Locked);
        Assert.DoesNotContain(first, game.Shop.Inventory);

        // ShowItems selects the item by id, so the panel buttons act on it.
        tablet.GetComponentInChildren<TabletItemsSection>().ShowItems(second.Id);
        panel.EstimateButton();
        Screens.Click(0);
        Assert.True(second.HasTask);
        // The task's cost is paid at once, and an item with a task can no longer be trashed.
        Assert.Equal(cash - second.Task.Cost, game.Cash);
        Assert.False(tablet.IsItemTrashable(second));

        // Out of the morning every action on the items is refused.
        game.GamePhase = GamePhase.MainGame;
        // The section is rebuilt in MainGame and shows an item with no task, so only the phase can
        // disable its buttons.
        tablet.InitializeItemsSection();
        tablet.GetComponentInChildren<TabletItemsSection>().ShowItems(game.Shop.Inventory.First(x => !x.HasTask).Id);
        Assert.All(Enabled<ItemButton>(panel), Assert.False);
    }

    [Fact]
    public void AStoppedTaskFreesTheItemAndKeepsTheEmployee()
    {
        Employee expert = EmployeeGeneratorService.GenerateNewEmployee(true, game.FameLevel, EmployeeType.EXPERT);
        game.HireEmployee(expert);
        InventoryItem item = game.Shop.Inventory.First(x => !x.EstimatedByExpert);
        // The task is added directly, so only stopping it goes through the tablet.
        game.AddTask(game.CreateTask(item.Id, EmployeeType.EXPERT));
        long cash = game.Cash;

        home.EmployeesSectionButton();
        // Here the employee button stops the task rather than firing: the employee stays and cash
        // is unchanged.
        tablet.GetComponentInChildren<TabletEmployeesSection>().EmployeeButton();
        Screens.Click(0);

        Assert.False(item.HasTask);
        Assert.Equal(new[] { expert }, game.Shop.Employees);
        Assert.Equal(cash, game.Cash);
    }

    [Fact]
    public void AnItemScannedFromTheInventoryGoesBackToTheItems()
    {
        // Index 1 needs at least two items in the starting inventory.
        InventoryItem item = game.Shop.Inventory[1];
        home.ItemsSectionButton();
        tablet.GetComponentInChildren<TabletItemsSection>().ShowItems(item.Id);

        tablet.GetComponentInChildren<InfoPanelInventory>().ScanItemButton();
        Assert.Contains(item.GetDescription(ItemDescriptionType.FULL), Texts(tablet.GetComponentInChildren<TabletScanItem>()));
        tablet.BackButton();

        // Going back from the scan records goItems as the last trigger on the tablet's animator.
        Assert.Equal("goItems", tablet.GetComponent<Animator>().Triggers.Last());
    }

    [Fact]
    public void TheStatisticsShowTheDayAndTheWorldItsOngoingEvents()
    {
        var world = tablet.GetComponentInChildren<TabletWorldSection>();
        // The world section needs its entry prefab to list ongoing events.
        Support.Prefab(world, "ongoingEventEntryPrefab", "TabletWorldSectionEntry");
        // A customer effect of 20 lasting 3 days; its entry must show the description built from
        // the same two numbers.
        game.ActiveEncounterEffects.Add(new EncounterEffect { Key = Effect.MOD_CUSTOMERS, Value = "20", Life = 3 });

        home.StatisticsSectionButton();
        Assert.Contains(game.GameStats.DailyStatsText(), Texts(tablet.GetComponentInChildren<TabletStatisticsSection>()));
        home.WorldSectionButton();
        Assert.Contains(Effect.MOD_CUSTOMERS.GetDescription(20, 3), Texts(world.GetComponentInChildren<TabletWorldSectionEntry>()));
    }

    [Fact]
    public void AHelpPopupShowsItsTextUntilEscape()
    {
        home.PlayerSectionButton();
        tablet.GetComponentInChildren<TabletPlayerSection>().FameLevelInfoButton();
        Assert.Contains(FameLevelMethods.GetEnumHelpText(), Texts(Screens.Window<GenericWindow>()));

        // Escape closes the help window.
        Screens.Press(KeyCode.Escape);
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);
    }

    [Fact]
    public void TheOptionsStoreTheVolumes()
    {
        // With no window open, Escape brings up the options window.
        Screens.Press(KeyCode.Escape);
        var regulators = Screens.Window<OptionsWindow>().GetComponentsInChildren<VolumeRegulator>();

        regulators[0].VolumeChanged(0.3f);
        // 0.995 is stored as 1 while 0.3 is kept as is; the last ChoiceButton closes the window
        // with the volumes kept.
        regulators[1].VolumeChanged(0.995f);
        Screens.Window<OptionsWindow>().GetComponentsInChildren<ChoiceButton>().Last().ClickButton();

        Assert.Equal(0.3f, OptionsService.EffectsVolume);
        Assert.Equal(1f, OptionsService.MusicVolume);
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);
    }

    [Fact]
    public void TheOptionsQuitOnceConfirmedAndGoBackToTheMainMenu()
    {
        Screens.Press(KeyCode.Escape);
        Screens.Window<OptionsWindow>().QuitButton();
        // The second choice cancels the quit and the first confirms it.
        Screens.Click(1);
        Assert.False(Engine.QuitRequested);
        Screens.Press(KeyCode.Escape);
        Screens.Window<OptionsWindow>().QuitButton();
        Screens.Click(0);
        Assert.True(Engine.QuitRequested);

        Screens.Press(KeyCode.Escape, 2);
        Screens.Window<OptionsWindow>().MainMenuButton();

        // The main menu scene's name is the enum member's name.
        Assert.Equal(LevelManager.SceneNames.AA_MainMenu.ToString(), SceneManager.GetActiveScene().name);
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);
    }

    [Fact]
    public void ClosingTheEveningStatisticsFinishesTheDay()
    {
        // The end-day canvas must exist before EndDay, since closing the tablet sends its animator
        // finishEndDay.
        var endDay = (EndDayCanvas)Support.Add("EndDayCanvas,Animator");
        game.GamePhase = GamePhase.EndDay;

        tablet.EndDay();
        // EndDay opens the tablet; closing it in the EndDay phase is what finishes the day.
        Assert.True(tablet.isTabletOpened);
        tablet.CloseTablet();

        Assert.Equal("finishEndDay", endDay.GetComponent<Animator>().Triggers.Last());
    }
}

/// <summary>
/// The screens before a game: the consent asked at the first start, the difficulty of a new game,
/// and the item catalogue.
/// </summary>
public class FirstStartTests
{
    [Fact]
    public void TheFirstStartAsksTheConsentAndStartsTheGameAtTheChosenDifficulty()
    {
        Screens.Menu(false);
        // The consent window prefab, which the first start opens.
        Support.Prefab(AllWindowsCanvas.Instance, "gdprWindow", "GDPRWindow");
        var creation = (CharacterCreationCanvas)Support.Add("CharacterCreationCanvas");
        Engine.RunFrames(1);

        // Refusing stores false for the analytics consent and closes the window.
        Screens.Window<GDPRWindow>().ConsentButton(false);
        Assert.False(OptionsService.AnalyticsConsent);
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);

        // The difficulty goes in as its int value, and a nickname is typed before StartButton.
        creation.GetComponentInChildren<DifficultyButtons>().DifficultyButton((int)DifficultyLevel.HARD);
        creation.GetComponentInChildren<TMP_InputField>().text = "Bob";
        creation.StartButton();
        Assert.Equal(DifficultyLevel.HARD, GameManager.Instance.Game.Difficulty);
    }

    [Fact]
    public void TheCatalogueOpensOnlyTheItemsOwnedAndNotTheCellsPastTheCategory()
    {
        Screens.Menu(true);
        Support.Prefab(AllWindowsCanvas.Instance, "baseItemDetailsWindow", "GenericWindow,BaseItemDetailsWindow");
        List<BaseItem> art = DatabaseManager.Instance.DataService.GetBaseItemByCategoryOrderById(ItemCategory.ART);
        // Only the art items at indexes 3 and 4 are unlocked.
        GameManager.Instance.LifetimeStats.UnlockBaseItem(art[3].Id);
        GameManager.Instance.LifetimeStats.UnlockBaseItem(art[4].Id);
        // Two category tabs and a grid of four cells.
        var catalogue = (ItemCatalogueCanvas)Support.Add("ItemCatalogueCanvas", "categoryTabs=+ItemCategoryButton*2", "itemsGrid=+ItemAsset,ItemAssetButton*4");
        Engine.RunFrames(1);
        ItemAssetButton[] cells = catalogue.GetComponentsInChildren<ItemAssetButton>();

        // Before scrolling, cells[2] holds art[2], which is locked, so no window opens.
        cells[2].ItemButton();
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);
        // After one scroll cells[0] holds art[4], so the page moves by four cells; cells[3] then
        // opens nothing.
        catalogue.ScrollItemsButton(true);
        cells[3].ItemButton();
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);
        cells[0].ItemButton();
        Assert.Contains(art[4].Name, TabletTests.Texts(Screens.Window<GenericWindow>()));
    }
}
