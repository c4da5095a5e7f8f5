/*
 * The constructor starts the game through Screens, registers three windows as prefabs and readies
 * the fader. It then starts a new game and adds the tablet and the auction canvas with its four
 * auction parts, and each test drives those parts by calling their button and message methods.
 * Bids by rivals are sent as the CustomerBidCheckpoint message. Auctions are ended by clearing the
 * action guard and calling EndAuction. Results are read from the game's cash, the shop inventory,
 * whether buttons are interactable, and the last trigger recorded on the canvas Animator.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// The storage and item auctions from their newspaper ad, the sell auction from the item chosen
/// for it, each to its end, on the objects the host would add.
/// </summary>
public class AuctionTests
{
    private readonly Game game;
    private readonly AuctionCanvas auctionCanvas;

    public AuctionTests()
    {
        Screens.StartGame();
        foreach (string window in new[] { "auctionAdWindow AuctionAdWindow", "endAuctionWindow EndAuctionWindow", "auctionSellFakeItemWindow AuctionSellFakeItemWindow" })
        {
            // Each entry is a prefab field name and a window type, split at the space:
            // "endAuctionWindow EndAuctionWindow" registers endAuctionWindow as a GenericWindow
            // with an EndAuctionWindow.
            string[] words = window.Split(' ');
            Support.Prefab(AllWindowsCanvas.Instance, words[0], "GenericWindow," + words[1]);
        }
        Support.Add("FaderCanvas,Animator");
        FaderCanvas.Instance.ActivateReadyToGo();
        // The cheat name gives the fame the storage and sell auctions ask for.
        GameManager.Instance.StartNewGame("IDKFA", DatabaseManager.Instance.DataService.GetAvatar(1), DifficultyLevel.NORMAL);
        // The field keeps this game; the last test starts another one and so reads
        // GameManager.Instance.Game itself.
        game = GameManager.Instance.Game;
        Support.Add("TabletCanvas,Animator");
        // The later GetComponentInChildren lookups find AuctionBuySelection, AuctionBuy,
        // AuctionStorage and AuctionSell from this canvas, and LastTrigger reads its Animator.
        auctionCanvas = (AuctionCanvas)Support.Add("AuctionCanvas,Animator", "auctionBuySelection=+AuctionBuySelection",
            "auctionBuy=+AuctionBuy,Animator", "storageAuction=+AuctionStorage,Animator", "auctionSell=+AuctionSell,Animator");
        Engine.RunFrames(1);
    }

    private string LastTrigger()
    {
        // LastOrDefault gives null while no trigger has been set, which the fame test relies on.
        return auctionCanvas.GetComponent<Animator>().Triggers.LastOrDefault();
    }

    /// <summary>
    /// The ad of the newspaper opened, and its Join pressed.
    /// </summary>
    private static NewspaperAd JoinFromAd(AuctionType auctionType, int itemsNumber)
    {
        NewspaperAd ad = (NewspaperAd)Support.Add("NewspaperAd");
        // ItemsNumber is the size of the lot: a won storage auction with 3 adds three inventory
        // items.
        ad.Initialize(null, new AuctionEvent { AuctionType = auctionType, ItemsNumber = itemsNumber });
        ad.AdButton();
        Screens.Click(0);
        Engine.RunFrames(1);
        return ad;
    }

    /// <summary>
    /// The end of the bid animation, then the end of the timer.
    /// </summary>
    private static void Finish(Auction auction)
    {
        auction.ResetActionAlreadyCalled();
        auction.EndAuction();
    }

    private AuctionSell StartSell(InventoryItem item)
    {
        // The buyer is generated for this item at the game's own fame level and difficulty. The
        // canvas then holds the AuctionSell that this starts.
        auctionCanvas.ReadyToStartAuctionSell(CustomerGeneratorService.GenerateAuctionBuyerCustomer(item, game.FameLevel, game.Difficulty, game.Shop, 0f));
        return auctionCanvas.GetComponentInChildren<AuctionSell>();
    }

    /// <summary>
    /// The player outbids the rivals until they stop; the next door's auction, left to its timer
    /// without a bid, must not go to the winner of the one before.
    /// </summary>
    [Fact]
    public void AnItemAuctionWonAtItsDoorBuysTheItemAndTheNextDoorUnbidBuysNothing()
    {
        // Both doors are looked up by name under the first child of AuctionBuySelection.
        Transform doors = auctionCanvas.GetComponentInChildren<AuctionBuySelection>().transform.GetChild(0);
        AuctionDoor[] door = { (AuctionDoor)Host.Scene.ChildFor(doors, "door1", typeof(AuctionDoor), "AuctionDoor"), (AuctionDoor)Host.Scene.ChildFor(doors, "door2", typeof(AuctionDoor), "AuctionDoor") };
        long cash = game.Cash;
        int items = game.Shop.Inventory.Count;
        JoinFromAd(AuctionType.BUY, 2);
        door[0].JoinButton();
        AuctionBuy buy = auctionCanvas.GetComponentInChildren<AuctionBuy>();
        // Each round is a player bid, then a rival round via CustomerBidCheckpoint, with the
        // action guard cleared after each so the next call is not blocked. The loop ends once some
        // text starts with the player's nickname, i.e. the player stays the leader. If the rivals
        // never stop, it does not end.
        do
        {
            buy.BidButton();
            buy.ResetActionAlreadyCalled();
            buy.BroadcastMessage("CustomerBidCheckpoint", 5);
            buy.ResetActionAlreadyCalled();
        }
        while (!buy.GetComponentsInChildren<TextMeshProUGUI>().Any(x => x.text.StartsWith(game.Player.Nickname)));
        buy.EndAuction();
        // Presses the first choice of the end window to close it.
        Screens.Click(0);

        Assert.Equal(items + 1, game.Shop.Inventory.Count);
        // The item's Paid must equal the drop in cash.
        Assert.Equal(cash - game.Cash, game.Shop.Inventory.Last().Paid);
        // A won door can't be joined again.
        Assert.False(door[0].GetComponentInChildren<Button>().interactable);

        cash = game.Cash;
        // At the second door only the rivals bid, so the win must not go to the player of the
        // first door: neither inventory nor cash changes.
        door[1].JoinButton();
        buy.BroadcastMessage("CustomerBidCheckpoint", 5);
        buy.EndAuction();

        Assert.Equal(items + 1, game.Shop.Inventory.Count);
        Assert.Equal(cash, game.Cash);
    }

    [Fact]
    public void AWonStorageAuctionPutsTheLotInTheInventoryForThePrice()
    {
        long cash = game.Cash;
        int items = game.Shop.Inventory.Count;
        NewspaperAd ad = JoinFromAd(AuctionType.STORAGE, 3);
        Assert.Equal("storageAuction", LastTrigger());
        AuctionStorage storage = auctionCanvas.GetComponentInChildren<AuctionStorage>();

        storage.BidButton();
        Finish(storage);

        Assert.Equal(items + 3, game.Shop.Inventory.Count);
        Assert.True(cash > game.Cash);
        // Skip(items) leaves only the three new items, so the price paid is spread over the whole
        // lot and adds up to the cash spent.
        Assert.Equal(cash - game.Cash, game.Shop.Inventory.Skip(items).Sum(x => x.Paid));
        // The ad's button is disabled after the auction is won.
        Assert.False(ad.GetComponentInChildren<Button>().interactable);
    }

    [Fact]
    public void AnOutbidStorageAuctionChangesNothingAndLeaves()
    {
        long cash = game.Cash;
        int items = game.Shop.Inventory.Count;
        JoinFromAd(AuctionType.STORAGE, 3);
        AuctionStorage storage = auctionCanvas.GetComponentInChildren<AuctionStorage>();

        storage.BidButton();
        storage.ResetActionAlreadyCalled();
        // The rivals outbid the single player bid before the end.
        storage.BroadcastMessage("CustomerBidCheckpoint", 5);
        Finish(storage);
        // Closing the end window and running a frame let the canvas set its exit trigger.
        Screens.Click(0);
        Engine.RunFrames(1);

        Assert.Equal(items, game.Shop.Inventory.Count);
        Assert.Equal(cash, game.Cash);
        Assert.Equal("exit", LastTrigger());
    }

    [Fact]
    public void ASellAuctionPaysTheLastBidForTheItem()
    {
        // A genuine item, so the sale is not stopped as a fake.
        InventoryItem item = game.Shop.Inventory.First(x => !x.Item.Fake);
        long cash = game.Cash;
        AuctionSell sell = StartSell(item);

        sell.BroadcastMessage("CustomerBidCheckpoint", 5);
        Finish(sell);

        Assert.False(game.Shop.HasInventoryItem(item.Id));
        Assert.True(item.Earned > 0);
        // The sale moves exactly Earned into cash.
        Assert.Equal(cash + item.Earned, game.Cash);
    }

    [Fact]
    public void AFakeOfferedAtASellAuctionIsSeizedAndCostsReputation()
    {
        InventoryItem item = game.Shop.Inventory.First();
        // Marking the first item as fake sends the sale down the seizure path.
        item.Item.Fake = true;
        long cash = game.Cash;
        int reputation = game.Player.Reputation;
        AuctionSell sell = StartSell(item);

        sell.BroadcastMessage("CustomerBidCheckpoint", 5);
        Finish(sell);
        Assert.NotNull(Screens.Window<AuctionSellFakeItemWindow>());
        // No Cancel: the window only closes through the seizure.
        Assert.Single(Screens.Window<GenericWindow>().GetComponentsInChildren<ChoiceButton>());
        // The single choice is the seizure; it removes the item, pays nothing and lowers
        // reputation.
        Screens.Click(0);
        Engine.RunFrames(1);

        Assert.False(game.Shop.HasInventoryItem(item.Id));
        Assert.Equal(cash, game.Cash);
        Assert.True(game.Player.Reputation < reputation);
        Assert.Equal("exit", LastTrigger());
    }

    [Fact]
    public void TooLittleFameOrNoFreeSlotKeepsThePlayerOutWithItsMessage()
    {
        // A plain name gets none of the cheat's fame, so the storage ad's join must fail.
        GameManager.Instance.StartNewGame("Ann", DatabaseManager.Instance.DataService.GetAvatar(1), DifficultyLevel.NORMAL);
        JoinFromAd(AuctionType.STORAGE, 3);
        // The canvas never opened, so no trigger was set.
        Assert.Null(LastTrigger());
        // The message text, the one that contains a line break, must name the fame level that
        // storage auctions need.
        Assert.Contains(AuctionTypeMethods.GetFameLevelNeededByAuctionType(AuctionType.STORAGE).GetName(), Screens.Window<GenericWindow>().GetComponentsInChildren<TextMeshProUGUI>().Select(x => x.text).First(x => x.Contains("\n")));

        Shop shop = GameManager.Instance.Game.Shop;
        // Novice items fill the shop until IsInventoryFull, so only the free-slot check can block
        // the door below.
        while (!shop.IsInventoryFull)
        {
            shop.AddInventoryItem(new InventoryItem(ItemGeneratorService.GenerateNewItem(FameLevel.NOVICE)));
        }
        Transform doors = auctionCanvas.GetComponentInChildren<AuctionBuySelection>().transform.GetChild(0);
        AuctionDoor door = (AuctionDoor)Host.Scene.ChildFor(doors, "door", typeof(AuctionDoor), "AuctionDoor");
        // One door, found above by the name "door".
        auctionCanvas.InitializeAuctionBuySelection(1);

        door.JoinButton();
        Assert.False(door.GetComponentInChildren<Button>().interactable);
        Assert.Contains(TextService.InsufficientSomething(TextService.InventorySlots()), door.GetComponentsInChildren<TextMeshProUGUI>().Select(x => x.text));
        // The selection trigger is still the last one: the join did not move on to an auction.
        Assert.Equal("auctionBuySelection", LastTrigger());
    }
}
