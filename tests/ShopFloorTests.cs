using System;
using System.Linq;
using Localization;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// The objects the host adds for the screens: the managers, a new game, and the popup windows with
/// their OK and Cancel buttons.
/// </summary>
internal static class Screens
{
    private static readonly string[] WINDOWS =
    {
        "genericWindow GenericWindow", "badOfferWarningWindow GenericWindow,BadOfferWarningWindow", "endTradeWindow GenericWindow,EndTradeWindow",
        "beginTaskWindow GenericWindow,BeginTaskWindow", "buyNewShopWindow GenericWindow,BuyNewShopWindow", "employeeWindow GenericWindow,EmployeeWindow",
        "incrementSkillWindow GenericWindow,IncrementSkillWindow", "hireEmployeeAdWindow GenericWindow,HireEmployeeAdWindow"
    };

    public static Game StartGame()
    {
        Menu(true);
        GameManager.Instance.StartNewGame("Ann", DatabaseManager.Instance.DataService.GetAvatar(1), DifficultyLevel.NORMAL);
        return GameManager.Instance.Game;
    }

    /// <summary>
    /// A first start: the managers and the windows, on a fresh persistent folder; the analytics
    /// consent is given beforehand unless it is to be asked.
    /// </summary>
    public static void Menu(bool consent)
    {
        Support.Start();
        if (consent)
        {
            OptionsService.AnalyticsConsent = true;
        }
        foreach (string manager in new[] { "SoundManager", "MusicManager", "AssetBundleManager", "GameManager", "LevelManager", "AllWindowsCanvas" })
        {
            Support.Add(manager);
        }
        foreach (string window in WINDOWS)
        {
            string[] words = window.Split(' ');
            Support.Prefab(AllWindowsCanvas.Instance, words[0], words[1]);
        }
        Support.Prefab(AllWindowsCanvas.Instance, "optionsWindow", "OptionsWindow");
    }

    public static void Press(KeyCode key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Engine.PressKey(key);
            Engine.RunFrames(1);
        }
    }

    public static T Window<T>()
    {
        return AllWindowsCanvas.Instance.GetComponentInChildren<T>();
    }

    /// <summary>
    /// The open window's OK (0) or Cancel (1) button, clicked.
    /// </summary>
    public static void Click(int button)
    {
        Window<GenericWindow>().GetComponentsInChildren<ChoiceButton>()[button].ClickButton();
        Engine.RunFrames(1);
    }
}

/// <summary>
/// A day on the shop floor, entered through MGD_MainGame: a seller's item bought with the offer
/// raised by the keys, the warning before a low offer, a refused trade, an encounter's choice and
/// the end of the queue.
/// </summary>
public class ShopFloorTests
{
    private readonly Game game;
    private readonly MainGameDirector director;
    private readonly MainGameCanvas canvas;

    public ShopFloorTests()
    {
        game = Screens.StartGame();
        Support.Add("TabletCanvas,Animator");
        director = (MainGameDirector)Support.Add("MainGameDirector,Animator");
        canvas = director.MainGameCanvas;
        Engine.RunFrames(1);
        ((MGD_GameStart)ScriptableObject.CreateInstance(typeof(MGD_GameStart))).OnStateEnter(director.GetComponent<Animator>(), default(AnimatorStateInfo), 0);
        ((MGD_MainGame)ScriptableObject.CreateInstance(typeof(MGD_MainGame))).OnStateEnter(director.GetComponent<Animator>(), default(AnimatorStateInfo), 0);
    }

    /// <summary>
    /// The customer comes in right after the one on the floor, who leaves; with last, no one else
    /// is left in the queue.
    /// </summary>
    private Customer Serve(Customer customer, bool last = false)
    {
        if (last)
        {
            game.Customers.RemoveRange(1, game.Customers.Count - 1);
        }
        game.Customers.Insert(1, customer);
        canvas.ReadyToNextCustomer(false);
        return customer;
    }

    private Customer Seller()
    {
        // Cash enough for any item, so the offer is never held down by it.
        game.EarnFromShop(10000000);
        return CustomerGeneratorService.GenerateNewCustomer(game.FameLevel, game.Shop, 0, false, CustomerType.SELLER);
    }

    /// <summary>
    /// Presses PageUp (or PageDown) until the offer reaches the limit, one price increment a press;
    /// answers the offer reached.
    /// </summary>
    private static long MoveOffer(long offer, bool up, Func<long, bool> reached)
    {
        for (; !reached(offer); Screens.Press(up ? KeyCode.PageUp : KeyCode.PageDown))
        {
            offer += up ? Utils.GetIncrementToIncreasePrice(offer) : -Utils.GetIncrementToIncreasePrice(offer - 1);
        }
        return offer;
    }

    [Fact]
    public void AnOfferRaisedWithTheKeysBuysTheSellersItem()
    {
        Customer seller = Serve(Seller());
        long cash = game.Cash;

        // The offer starts from the player's estimate: below the seller's price first, then up to it.
        long offer = MoveOffer(seller.InventoryItem.EstimatedPrice, false, x => x < seller.EstimatedPrice);
        MoveOffer(offer, true, x => x >= seller.EstimatedPrice);
        Screens.Press(KeyCode.Return);
        Engine.RunFrames(1);

        Assert.Contains(seller.InventoryItem, game.Shop.Inventory);
        Assert.InRange(seller.InventoryItem.Paid, seller.EstimatedPrice, seller.EstimatedPrice + Utils.GetIncrementToIncreasePrice(seller.EstimatedPrice));
        Assert.Equal(cash - seller.InventoryItem.Paid, game.Cash);
        Assert.NotNull(Screens.Window<EndTradeWindow>());
    }

    [Fact]
    public void AnOfferUnderHalfTheSellersPriceAsksForConfirmation()
    {
        Customer seller = Serve(Seller());
        long cash = game.Cash;

        MoveOffer(seller.InventoryItem.EstimatedPrice, false, x => x < seller.EstimatedPrice * 0.5f);
        Screens.Press(KeyCode.Return);

        Assert.NotNull(Screens.Window<BadOfferWarningWindow>());
        Screens.Click(1);
        Assert.False(AllWindowsCanvas.Instance.IsWindowOpen);
        Assert.Equal(cash, game.Cash);
        Assert.DoesNotContain(seller.InventoryItem, game.Shop.Inventory);
    }

    [Fact]
    public void ARefusedTradeEndsWithoutADeal()
    {
        Customer seller = Serve(Seller());
        long cash = game.Cash;

        Screens.Press(KeyCode.Delete);

        Assert.DoesNotContain(seller.InventoryItem, game.Shop.Inventory);
        Assert.Equal(cash, game.Cash);
        Assert.Contains(TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("statsNoDeals")), "1"), game.GameStats.DailyStatsText());
    }

    [Fact]
    public void ABuyerWhoFindsAFakeLeavesItKnownAsFakeAtACutPrice()
    {
        Customer buyer = Serve(CustomerGeneratorService.GenerateNewCustomer(game.FameLevel, game.Shop, 0, false, CustomerType.BUYER));
        InventoryItem item = buyer.InventoryItem;
        item.Item.Fake = true;
        buyer.Competence = 10;
        long estimatedPrice = item.EstimatedPrice;

        // An offer above the buyer's price goes to the buyer, who inspects the item first.
        MoveOffer(estimatedPrice, true, x => x > buyer.EstimatedPrice);
        Screens.Press(KeyCode.Return);
        Engine.RunFrames(1);

        Assert.True(item.IdentifiedAsFake);
        Assert.Equal(Trade.GetFakeDiscountedPrice(estimatedPrice), item.EstimatedPrice);
        Assert.Contains(item, game.Shop.Inventory);
        Assert.Contains(LocalizationManager.Instance.GetTextByKey("tradeIdentifiedAsFake"), Screens.Window<GenericWindow>().GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(x => x.text));
    }

    [Fact]
    public void AnEncounterChoiceAppliesItsEffects()
    {
        Encounter encounter = DatabaseManager.Instance.DataService.GetEncounter(1);
        Serve(CustomerGeneratorService.GenerateNewEncounterCustomer(encounter));
        long cash = game.Cash;

        // The first choice leads to the second dialogue, whose first choice earns 500.
        Screens.Press(KeyCode.Alpha1, 2);

        Assert.Equal(cash + 500, game.Cash);
        Assert.Contains(encounter.Id, game.CompletedEncounters);
        Assert.Contains(encounter.Character, game.UnlockedSpecialCharacters);
    }

    [Fact]
    public void TheLastCustomerLeavingEndsTheDay()
    {
        Serve(Seller(), true);
        Assert.DoesNotContain("endDay", director.GetComponent<Animator>().Triggers);

        Screens.Press(KeyCode.Delete);

        Assert.Equal("endDay", director.GetComponent<Animator>().Triggers.Last());
    }
}
