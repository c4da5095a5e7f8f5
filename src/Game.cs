/*
 * Holds the state of one run (day, cash, player, shop, customers, newspaper content, encounter
 * progress and ending) and applies gameplay actions to it. The constructor sets the starting cash
 * and the first scheduled days, and AssignStartingItems then stocks the shop. Work for each day is
 * split across StartNewDay, OpenShop, ShowEndDay and CompleteEndDay, which advance counters, fill
 * the customer queue and check the win and loss conditions. Money moves only through Pay and Earn,
 * which update the SafeLong cash and raise OnChangeCash; the public PayFor and EarnFrom wrappers
 * also record the amount in GameStats. Encounter effects go through one switch that turns a key
 * and a string value into changes to cash, items, reputation, employees or timed modifiers, and
 * returns text describing what happened.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;


// SYSTEM OBJECT -------------------------- GAME

[Serializable]
public class Game
{
    /// <summary>
    /// Readable and writable through the GamePhase property; no other method here changes it.
    /// </summary>
    [SerializeField]
    private GamePhase gamePhase;

    /// <summary>
    /// Set only through SetGameEnding, either by the win and loss checks in CompleteEndDay or by
    /// outside callers.
    /// </summary>
    [SerializeField]
    private EndGameType gameEnding;

    /// <summary>
    /// Fixed at construction, where it picks the starting money; AssignStartingItems also uses it
    /// to pick the starting item set.
    /// </summary>
    [SerializeField]
    private DifficultyLevel difficulty;

    /// <summary>
    /// Running total built up by IncrementTimePlayed, in whatever unit callers pass.
    /// </summary>
    [SerializeField]
    private float timePlayed;

    /// <summary>
    /// Statistics sink: the PayFor and EarnFrom wrappers, the inventory, deal, employee and charge
    /// methods all record into it next to the state change they make.
    /// </summary>
    [SerializeField]
    private GameStats gameStats;

    [SerializeField]
    private Player player;

    [SerializeField]
    private Shop shop;

    /// <summary>
    /// Starts at 0; StartNewDay increments it before anything else, so the first played day is 1,
    /// which OpenShop handles specially.
    /// </summary>
    [SerializeField]
    private int day;

    /// <summary>
    /// May go negative because Pay never checks the balance; CompleteEndDay reads the sign at the
    /// end of each week.
    /// </summary>
    [SerializeField]
    private SafeLong cash;

    /// <summary>
    /// Not set by the constructor; OpenShop replaces the whole list each time it runs.
    /// </summary>
    [SerializeField]
    private List<Customer> customers;

    /// <summary>
    /// Not set by the constructor; StartNewDay replaces it with the tasks the shop resolved that
    /// day.
    /// </summary>
    [SerializeField]
    private List<InventoryItemTask> completedTasks;

    /// <summary>
    /// The four newspaper lists are rebuilt together by StartNewDay when generateNewspaper is true;
    /// when it is false, the previous content stays.
    /// </summary>
    [SerializeField]
    private List<Employee> employeesForNewspaper;

    [SerializeField]
    private List<Article> articlesForNewspaper;

    [SerializeField]
    private List<ArticleDailyTip> dailyTipsForNewspaper;

    [SerializeField]
    private List<AuctionEvent> auctionsForNewspaper;

    /// <summary>
    /// Once the current day reaches this value, StartNewDay publishes a buy auction and schedules
    /// the next one counting from the current day.
    /// </summary>
    [SerializeField]
    private int nextAuctionBuyDay;

    /// <summary>
    /// Same scheduling as nextAuctionBuyDay, for storage auctions.
    /// </summary>
    [SerializeField]
    private int nextAuctionStorageDay;

    /// <summary>
    /// Same scheduling as nextAuctionBuyDay, for sell auctions.
    /// </summary>
    [SerializeField]
    private int nextAuctionSellDay;

    /// <summary>
    /// Earliest day on which OpenShop may create a standard encounter; priority encounters ignore
    /// it.
    /// </summary>
    [SerializeField]
    private int nextEncounterDay;

    /// <summary>
    /// Encounter ids are added at most once, by ResolveEncounterChoice.
    /// </summary>
    [SerializeField]
    private List<int> completedEncounters;

    /// <summary>
    /// Choice ids are added at most once, by ResolveEncounterChoice.
    /// </summary>
    [SerializeField]
    private List<int> completedEncounterChoices;

    /// <summary>
    /// Characters of resolved encounters, each added at most once.
    /// </summary>
    [SerializeField]
    private List<EncounterCharacter> unlockedSpecialCharacters;

    /// <summary>
    /// Timed modifiers (MOD_CUSTOMERS, MOD_ITEM_PRICES, MOD_FAKES). Each one carries its own Life,
    /// which StartNewDay ages.
    /// </summary>
    [SerializeField]
    private List<EncounterEffect> activeEncounterEffects;

    /// <summary>
    /// Set by StartInfiniteMode and never cleared here; while it is set, CompleteEndDay skips both
    /// win checks.
    /// </summary>
    [SerializeField]
    private bool infiniteMode;

    /// <summary>
    /// Set at the first week end with negative cash and cleared at a week end with non-negative
    /// cash; a second negative week end while it is set loses the game.
    /// </summary>
    [SerializeField]
    private bool loseGameGracePeriod;

    /// <summary>
    /// Receives the signed change: negative for payments, positive for earnings. A payment of zero
    /// still raises it with 0.
    /// </summary>
    public event ChangeCashCallback OnChangeCash;
    public delegate void ChangeCashCallback(long difference);

    /// <summary>
    /// Raised by StartNewDay right after the day counter moves and before the shop resets and tasks
    /// resolve.
    /// </summary>
    public event ChangeDayCallback OnChangeDay;
    public delegate void ChangeDayCallback();

    /// <summary>
    /// Builds a run at day 0 with empty encounter lists and fresh statistics. It sets cash and
    /// schedules, then checks the player's nickname, which can override cash, shop, reputation and
    /// skills.
    /// </summary>
    public Game(Player player, Shop shop, DifficultyLevel difficulty)
    {
        this.completedEncounters = new List<int>();
        this.completedEncounterChoices = new List<int>();
        this.unlockedSpecialCharacters = new List<EncounterCharacter>();
        this.activeEncounterEffects = new List<EncounterEffect>();

        this.gameStats = new GameStats();

        this.player = player;
        this.shop = shop;
        this.difficulty = difficulty;

        this.day = 0;

        // Cash starts at twice the difficulty's starting money. For example, a starting amount of
        // 1000 becomes 2000 after the multiplication below.
        this.cash = new SafeLong(DifficultyLevelMethods.GetStartingMoney(this.difficulty));

        cash *= new SafeLong(2);

        // The first encounter day and all three auction days are generated counting from day 0.
        this.nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(this.day);

        this.nextAuctionBuyDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.BUY);
        this.nextAuctionStorageDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.STORAGE);
        this.nextAuctionSellDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.SELL);

        // ToUpper makes the comparison ignore case, so a lowercase nickname also matches. This
        // branch replaces the doubled cash instead of adding to it.
        if ("IDDQD".Equals(this.player.Nickname.ToUpper()))
        {
            this.cash = new SafeLong(500000000);
        }
        else if ("IDKFA".Equals(this.player.Nickname.ToUpper()))
        {
            this.cash = new SafeLong(500000000);

            // This branch also switches to base shop 7 and adds 100 reputation, which raises fame
            // through the player's own points and the shop's base fame points.
            this.shop.ChangeShop(DatabaseManager.Instance.DataService.GetBaseShop(7));

            this.player.ChangeReputation(100);

            // Each loop raises one skill a step at a time until it reaches 7, through the player
            // directly, so no skill price is paid. A skill already at 7 or higher is left as it
            // is.
            while (this.player.GetSkillValue(PlayerSkill.CHARISMA) < 7)
                this.player.IncrementSkillByOne(PlayerSkill.CHARISMA);

            while (this.player.GetSkillValue(PlayerSkill.COMPETENCE) < 7)
                this.player.IncrementSkillByOne(PlayerSkill.COMPETENCE);

            while (this.player.GetSkillValue(PlayerSkill.INSIGHT) < 7)
                this.player.IncrementSkillByOne(PlayerSkill.INSIGHT);

            while (this.player.GetSkillValue(PlayerSkill.LUCK) < 7)
                this.player.IncrementSkillByOne(PlayerSkill.LUCK);
        }
    }

    /// <summary>
    /// Puts the starting stock into the shop: one premium item plus the difficulty's starting
    /// items. Each goes through Buy at price 0, so it is counted in purchase statistics without
    /// changing cash.
    /// </summary>
    public void AssignStartingItems()
    {
        List<InventoryItem> startingInventoryItems = new List<InventoryItem>();

        InventoryItem premiumInventoryItem = new InventoryItem(ItemGeneratorService.GeneratePremiumRewardStartingItem());
        // The premium item gets an expert estimate, while the others below are estimated with the
        // player's competence.
        premiumInventoryItem.ExpertEstimate();
        startingInventoryItems.Add(premiumInventoryItem);

        foreach (Item startingItem in ItemGeneratorService.GenerateStartingItems(this.difficulty))
        {
            InventoryItem inventoryItem = new InventoryItem(startingItem);
            // Uses competence including the shop's bonus, so a better starting shop gives better
            // starting estimates.
            inventoryItem.Estimate(GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), false);
            startingInventoryItems.Add(inventoryItem);
        }

        foreach (InventoryItem startingInventoryItem in startingInventoryItems)
        {
            // Buy with price 0 still goes through Pay, so OnChangeCash fires with 0 for each item.
            Buy(startingInventoryItem, 0);
        }
    }


    // GETTERS
    public GamePhase GamePhase { get => this.gamePhase; set => this.gamePhase = value; }
    public EndGameType GameEnding { get => this.gameEnding; }
    public DifficultyLevel Difficulty { get => this.difficulty; }
    public float TimePlayed { get => this.timePlayed; }
    public GameStats GameStats { get => this.gameStats; }
    public Player Player { get => this.player; }
    public Shop Shop { get => this.shop; }
    public int Day { get => this.day; }
    /// <summary>
    /// Exposes the plain value held by the SafeLong field; callers never get the SafeLong itself.
    /// </summary>
    public long Cash { get => this.cash.Value; }
    /// <summary>
    /// Zero counts as not positive.
    /// </summary>
    public bool IsCashPositive { get => this.cash.Value > 0; }
    public List<Customer> Customers { get => this.customers; }
    public List<InventoryItemTask> CompletedTasks { get => this.completedTasks; }
    /// <summary>
    /// Fame mixes player points with the shop's base points, which is why BuyShop and
    /// IncrementPlayerSkillByOne compare FameLevel before and after their change.
    /// </summary>
    public int FamePoints { get => this.Player.PlayerFamePoints + this.Shop.BaseShop.FamePoints; }
    public FameLevel FameLevel { get => FameLevelMethods.GetFameLevelFromFamePoints(this.FamePoints); }
    /// <summary>
    /// This and the list getters below return the field itself, so callers that change the list
    /// change the game state.
    /// </summary>
    public List<Employee> EmployeesForNewspaper { get => this.employeesForNewspaper; }
    public List<Article> ArticlesForNewspaper { get => this.articlesForNewspaper; }
    public List<ArticleDailyTip> DailyTipsForNewspaper { get => this.dailyTipsForNewspaper; }
    public List<AuctionEvent> AuctionsForNewspaper { get => this.auctionsForNewspaper; }
    public List<int> CompletedEncounters { get => this.completedEncounters; }
    public List<int> CompletedEncounterChoices { get => this.completedEncounterChoices; }
    public List<EncounterCharacter> UnlockedSpecialCharacters { get => this.unlockedSpecialCharacters; }
    public List<EncounterEffect> ActiveEncounterEffects { get => this.activeEncounterEffects; }
    public bool InfiniteMode { get => this.infiniteMode; }
    public bool LoseGameGracePeriod { get => this.loseGameGracePeriod; }



    // GAMEPLAY METHODS


    // --------------------------- TIME

    public void IncrementTimePlayed(float amountPlayed)
    {
        // Adds the amount as given; a negative value would reduce the total.
        this.timePlayed += amountPlayed;
    }

    /// <summary>
    /// Advances the day and runs the daily upkeep. Shop charges reset, workbench tasks resolve into
    /// completedTasks, timed effects age, and the newspaper is built when asked.
    /// </summary>
    public void StartNewDay(bool generateNewspaper = true)
    {
        this.day++;
        OnChangeDay?.Invoke();

        this.shop.ResetChargesPerDay();

        // Tasks resolve with the current actual competence, which includes the shop bonus.
        this.completedTasks = this.shop.ConsumeAndResolveTasks(this.gameStats, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));

        // Modifiers age here, so an effect whose life reaches zero today is already gone when
        // OpenShop later reads the customer and fake modifiers.
        ConsumeActiveEncounterEffects();

        if (generateNewspaper)
        {
            // The newspaper has 10 slots, and employees, auctions and the tip each use one. For
            // example, 2 employees, one due auction and a tip leave 10 - 2 - 1 - 1 = 6 random
            // articles.
            int articleSlots = 10;

            this.employeesForNewspaper = NewspaperGeneratorService.GetEmployeesForNewspaperArticles(this.FameLevel);

            articleSlots -= this.employeesForNewspaper.Count;

            this.auctionsForNewspaper = new List<AuctionEvent>();

            // Uses >= so a day that was skipped still publishes the auction, after which the next
            // day is scheduled from today.
            if (day >= this.nextAuctionBuyDay)
            {
                this.auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.BUY));
                this.nextAuctionBuyDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.BUY);
                articleSlots--;
            }

            if (day >= this.nextAuctionStorageDay)
            {
                this.auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.STORAGE));
                this.nextAuctionStorageDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.STORAGE);
                articleSlots--;
            }

            if (day >= this.nextAuctionSellDay)
            {
                this.auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.SELL));
                this.nextAuctionSellDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.SELL);
                articleSlots--;
            }

            this.dailyTipsForNewspaper = new List<ArticleDailyTip>();

            // While the grace period is active, its warning always takes the tip slot. Otherwise a
            // random tip is added only when CoinToss returns true.
            if (this.loseGameGracePeriod)
            {
                this.dailyTipsForNewspaper.Add(NewspaperGeneratorService.GetLoseGameGracePeriodDailyTip());
                articleSlots--;
            }
            else if (Utils.CoinToss())
            {
                this.dailyTipsForNewspaper.Add(NewspaperGeneratorService.GenerateRandomArticleDailyTip());
                articleSlots--;
            }

            // Gets whatever slot count is left after the employees, auctions and tip.
            this.articlesForNewspaper = NewspaperGeneratorService.GenerateRandomArticleList(articleSlots);
        }
    }

    /// <summary>
    /// Applies every effect of the chosen option and records the encounter, the choice and the
    /// character. Returns the combined description, or null with an error log when the choice is
    /// null.
    /// </summary>
    public string ResolveEncounterChoice(EncounterChoice encounterChoice, Encounter encounter)
    {
        if (encounterChoice == null)
        {
            Debug.LogError("Can't ResolveEncounterChoice, encounterChoice is null!");
            return null;
        }

        // Effects are applied before the encounter is recorded, so encounter state read during
        // resolution still describes the time before this choice.
        string resolveDescription = ResolveChoice(encounterChoice);

        // Contains checks keep each id and character in its list at most once, even when an
        // encounter repeats.
        if (!this.completedEncounters.Contains(encounter.Id))
            this.completedEncounters.Add(encounter.Id);

        if (!this.completedEncounterChoices.Contains(encounterChoice.Id))
            this.completedEncounterChoices.Add(encounterChoice.Id);

        if (!this.unlockedSpecialCharacters.Contains(encounter.Character))
            this.unlockedSpecialCharacters.Add(encounter.Character);

        return resolveDescription;
    }

    /// <summary>
    /// Resolves effects in list order and joins the non-empty descriptions with newlines. Failed or
    /// unhandled effects return empty strings and are left out; when nothing is left, the "nothing
    /// happens" text is returned.
    /// </summary>
    private string ResolveChoice(EncounterChoice encounterChoice)
    {
        var descriptions = new List<string>();
        foreach (var encounterEffect in encounterChoice.EffectList)
        {
            var description = ResolveEncounterEffect(encounterEffect);
            if (!string.IsNullOrEmpty(description))
                descriptions.Add(description);
        }
        
        if (descriptions.Count == 0)
            return TextService.NothingHappens();

        return string.Join("\n", descriptions);
    }

    /// <summary>
    /// Builds the day's customer queue and replaces the previous list with it, possibly putting an
    /// encounter customer at the front. The total number of customers is added to the people
    /// statistics.
    /// </summary>
    public void OpenShop(bool generateEncounter = true)
    {
        List<Customer> newCustomers = new List<Customer>();

        int customerQueueLength;

        // On the first day every customer slot is filled, without the luck, advertiser or modifier
        // adjustments used later.
        if (this.day == 1)
        {
            customerQueueLength = this.shop.BaseShop.CustomerSlots;
        }
        else
        {
            // From day 2 the length comes from slots, inventory, luck, advertiser bonus and the
            // summed MOD_CUSTOMERS modifier.
            customerQueueLength = CustomerGeneratorService.GenerateCustomersQueueLength(
                this.shop.BaseShop.CustomerSlots,
                this.shop.Inventory,
                GetActualPlayerSkillValue(PlayerSkill.LUCK),
                this.shop.GetCustomerBonusByAdvertiser(),
                GetActiveEncounterEffectCustomerQueueModifier()
            );
        }

        if (generateEncounter)
        {
            // A priority encounter wins; a standard one is only tried when there is none and
            // nextEncounterDay has been reached.
            Encounter encounter = EncounterGeneratorService.GeneratePriorityEncounter(this);

            if (encounter == null && this.day >= this.nextEncounterDay)
            {
                // Luck sets the chance that the standard encounter is a positive one.
                bool isPositive = Utils.ProbabilityCheck(PlayerSkillMethods.GetPositiveEncounterProbability(GetActualPlayerSkillValue(PlayerSkill.LUCK)));
                encounter = EncounterGeneratorService.GenerateStandardEncounter(this, isPositive);
                if (encounter != null)
                {
                    this.nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(this.day); // updating only when generating an encounter
                    Debug.Log("NextEncounterDay set to " + this.nextEncounterDay);
                }
            }

            // The encounter customer is added before the loop, so it comes first in the queue.
            if (encounter != null)
                newCustomers.Add(CustomerGeneratorService.GenerateNewEncounterCustomer(encounter));
        }

        for (int i = 0; i < customerQueueLength; i++)
        {
            // Regular customers depend on fame, the shop and insight; the final false argument is
            // the same for each one.
            Customer newCustomer = CustomerGeneratorService.GenerateNewCustomer(this.FameLevel, this.shop, GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false);
            newCustomers.Add(newCustomer);
        }

        this.customers = newCustomers;
        // The count includes the encounter customer, if there is one.
        this.gameStats.IncrementPeople(newCustomers.Count);
    }

    public void ShowEndDay()
    {
        // The weekly shop cost is charged only on the last day of a week. When this runs before
        // CompleteEndDay on such a day, the loss check already sees the deduction.
        if (Utils.IsLastDayOfWeek(this.day))
        {
            PayForShop(this.shop.GetTotalWeeklyCost());
        }
    }

    public void CompleteEndDay()
    {
        // Statistics are closed for the day before any ending check, so a winning or losing day is
        // still recorded.
        this.gameStats.EndDayResetStats(this.day);

        // Win checks come first and return early, so a winning day never reaches the grace-period
        // logic. Infinite mode skips both wins, and only the cash loss remains.
        if (!this.infiniteMode)
        {
            if (this.Cash >= 5000000000) // 5000 multiplied by 1000000 (x1M)
            {
                SetGameEnding(EndGameType.WIN_CASH);
                return;
            }

            if (this.day >= 5040)
            {
                SetGameEnding(EndGameType.WIN_DAYS);
                return;
            }
        }        

        // Two negative week ends in a row lose. For example, week 1 ends at -100 and starts the
        // grace period, and week 2 ending at -50 sets LOSE_CASH; if week 2 ended at 0, the grace
        // period would be cleared instead.
        if (Utils.IsLastDayOfWeek(this.day))
        {
            if (this.Cash < 0)
            {
                if (this.loseGameGracePeriod)
                {
                    // second strike dude you're a loser
                    SetGameEnding(EndGameType.LOSE_CASH);
                    return;
                }
                else
                {
                    // first strike mate, don't let it happen again or you're a looser
                    this.loseGameGracePeriod = true;
                }
            }
            else
            {
                if (this.loseGameGracePeriod)
                {
                    // well done mate, you're a better shopper
                    this.loseGameGracePeriod = false;
                }
            }
        }
    }


    // ------------ CASH ------------

    public void PayForItem(long amount)
    {
        // Each PayFor wrapper moves cash through Pay and then records the same amount in its
        // GameStats category; the EarnFrom wrappers mirror this with Earn.
        Pay(amount);
        this.gameStats.PayForItem(amount);
    }

    public void PayForShop(long amount)
    {
        Pay(amount);
        this.gameStats.PayForShop(amount);
    }

    public void PayForSkill(long amount)
    {
        Pay(amount);
        this.gameStats.PayForSkill(amount);
    }

    public void PayForEncounters(long amount)
    {
        Pay(amount);
        this.gameStats.PayForEncounters(amount);
    }

    public void PayForBank(long amount)
    {
        Pay(amount);
        this.gameStats.PayForBank(amount);
    }

    /// <summary>
    /// Subtracts without checking the balance and raises OnChangeCash with the negated amount.
    /// Callers pass positive amounts for costs.
    /// </summary>
    private void Pay(long amount)
    {
        this.cash -= new SafeLong(amount);
        OnChangeCash?.Invoke(-amount);
    }

    public void EarnFromItem(long amount)
    {
        Earn(amount);
        this.gameStats.EarnFromItem(amount);
    }

    public void EarnFromShop(long amount)
    {
        Earn(amount);
        this.gameStats.EarnFromShop(amount);
    }
    
    public void EarnFromEncounters(long amount)
    {
        Earn(amount);
        this.gameStats.EarnFromEncounters(amount);
    }

    public void EarnFromBank(long amount)
    {
        Earn(amount);
        this.gameStats.EarnFromBank(amount);
    }

    /// <summary>
    /// Adds the amount and raises OnChangeCash with it unchanged.
    /// </summary>
    private void Earn(long amount)
    {
        this.cash += new SafeLong(amount);
        OnChangeCash?.Invoke(amount);
    }

    // ------ INVENTORY ------

    public void Buy(InventoryItem inventoryItem, long pricePaid)
    {
        // Cash is paid first; then the price is stored as the item's cost basis, counted in stats,
        // and the item is added to the shop.
        PayForItem(pricePaid);

        // Paid is the item's cost basis; AddTask later adds workbench costs on top of it.
        inventoryItem.Paid = pricePaid;

        this.gameStats.PurchaseItem(inventoryItem);

        this.shop.AddInventoryItem(inventoryItem);
    }

    /// <summary>
    /// Creates the pawn task from the loan and the customer's estimate, attaches it, pays the loan
    /// and stocks the item. It does not call GameStats.PurchaseItem; PawnEscape does that.
    /// </summary>
    public void PawnStarted(InventoryItem inventoryItem, long loanPaid, long customerEstimatedPrice) {
        InventoryItemTask incompleteTask = InventoryItemTaskTypeMethods.GenerateInventoryItemTaskForPawn(inventoryItem, loanPaid, customerEstimatedPrice);

        inventoryItem.AddTask(incompleteTask);

        PayForItem(loanPaid);

        inventoryItem.Paid = loanPaid;

        shop.AddInventoryItem(inventoryItem);
    }

    public void PawnEscape(InventoryItem inventoryItem)
    {
        // Only records the item as a purchase in statistics; cash and inventory stay unchanged.
        this.gameStats.PurchaseItem(inventoryItem);
    }

    public void Sell(InventoryItem inventoryItem, long priceEarned)
    {
        // Earns the price, stores it on the item, records the sale and then removes the item from
        // the shop by id.
        EarnFromItem(priceEarned);

        inventoryItem.Earned = priceEarned;

        this.gameStats.SellItem(inventoryItem);

        this.shop.RemoveItem(inventoryItem.Id);
    }

    // ------ SHOP ------

    public bool BuyShop(BaseShop baseShop)
    {
        // Fame is read before the change because the new shop's base fame points count toward
        // FamePoints.
        FameLevel previousFameLevel = this.FameLevel;

        // Music is told only when the district changes and a MusicManager exists.
        if (baseShop.District != this.shop.BaseShop.District && MusicManager.Instance != null)
            MusicManager.Instance.DistrictHasChanged(baseShop.District);

        this.shop.ChangeShop(baseShop);

        // The rent is charged after the switch as a shop payment, and cash may go negative.
        PayForShop(baseShop.RentCost);

        // True only when the fame level went up. For example, a shop with more base fame points
        // can push the total into the next level.
        return this.FameLevel > previousFameLevel;
    }

    // ------ EMPLOYEE -------

    public void HireEmployee(Employee employee)
    {
        // Adds the employee and records the hire without charging anything here.
        this.shop.AddEmployee(employee);
        this.gameStats.HireEmployee();
    }

    public string FireEmployee(Employee employeeToBeFired)
    {
        // Firing charges the employee's weekly cost as a shop payment before removal. The returned
        // string comes from the shop's removal call.
        PayForShop(employeeToBeFired.WeeklyCost);
        this.gameStats.FireEmployee();
        return this.shop.RemoveEmployee(employeeToBeFired.Id);
    }

    public string FireRandomEmployee(int numberOfEmployees)
    {
        List<string> firedEmployeeNames = new List<string>();

        // Stops early when no employees are left, so asking for 3 with 1 employee fires only that
        // one.
        for (int i = 0; i < numberOfEmployees; i++)
        {
            if (!shop.HasEmployee)
                break;

            // Picks a random index within the number of filled slots, and each pick goes through
            // FireEmployee, so each one pays its weekly cost.
            firedEmployeeNames.Add(FireEmployee(this.shop.Employees.ElementAt(Utils.GetRandomIndexForList(this.shop.NumberOfFilledEmployeeSlots))));
        }

        return string.Join(", ", firedEmployeeNames);
    }

    // ------- TASK/WORKBENCH -------

    public InventoryItemTask CreateTask(string inventoryItemId, EmployeeType employeeType)
    {
        // Only builds the task from the highest-level available employee of the type; nothing is
        // charged or attached until AddTask. Throws UnityException when no such employee is
        // available.
        InventoryItem inventoryItem = this.shop.GetInventoryItem(inventoryItemId);

        if (this.shop.GetHighestLevelAvailableEmployeeOfType(employeeType) == null)
            throw new UnityException("Can't create task, no available employee of type " + employeeType);

        return inventoryItem.CreateEmployeeTask(this.shop.GetHighestLevelAvailableEmployeeOfType(employeeType));
    }

    public void AddTask(InventoryItemTask task)
    {
        // The task cost is charged as a shop payment and added to the item's Paid, so the cost
        // basis includes the work.
        PayForShop(task.Cost);

        InventoryItem inventoryItem = this.shop.GetInventoryItem(task.InventoryItemId);
        inventoryItem.Paid += task.Cost;

        inventoryItem.AddTask(task);
    }

    // ------ SKILL ----------

    public bool IncrementPlayerSkillByOne(PlayerSkill playerSkill)
    {
        // The price is read before the increment, so the player pays the price for moving up from
        // the current level. Returns true when the increment raised the fame level.
        FameLevel previousFameLevel = this.FameLevel;

        PayForSkill(this.player.GetSkillIncrementPrice(playerSkill));

        this.player.IncrementSkillByOne(playerSkill);

        return this.FameLevel > previousFameLevel;
    }

    public void ConsumeBrainwashCharge(int numberOfCharges = 1)
    {
        // Uses the charges in the shop and records the same count in statistics; both charge
        // methods default to one charge.
        this.shop.UseBrainwasherCharge(numberOfCharges);
        this.gameStats.IncrementBrainwasherBrainwash(numberOfCharges);
    }

    public void ConsumeExpertCharge(int numberOfCharges = 1)
    {
        this.shop.UseExpertCharge(numberOfCharges);
        this.gameStats.IncrementExpertQuickEstimate(numberOfCharges);
    }

    public void EndDeal(bool isClosedDeal)
    {
        // Each deal ends in exactly one of the two statistics counters.
        if (isClosedDeal)
        {
            this.gameStats.IncrementDeals();
        }
        else
        {
            this.gameStats.IncrementNoDeals();
        }
    }

    public bool PerformExpertQuickEstimate(InventoryItem inventoryItem)
    {
        // A charge is used before the estimate, so it is spent whatever QuickEstimate returns.
        // Without charges it logs an error and returns false.
        if (this.shop.HasExpertCharges)
        {
            ConsumeExpertCharge();
            return inventoryItem.QuickEstimate();
        }
        else
        {
            Debug.LogError("Carica expert non disponibile!");
            return false;
        }
    }

    // ----------------- PLAYER STATS --------------

    public int GetActualPlayerSkillValue(PlayerSkill skill)
    {
        // Effective skill is the player's level plus the shop's bonus. For example, player luck 3
        // with a +2 shop bonus gives 5.
        return player.GetSkillValue(skill) + shop.GetPlayerSkillBonus(skill);
    }

    // ---------------- ENCOUNTER EFFECT --------

    public string ResolveEffect(Effect effect, string value, int life = 0)
    {
        // Wraps a single effect so it can be resolved outside an encounter. Life defaults to 0,
        // which matters for timed modifiers.
        EncounterEffect encounterEffect = new EncounterEffect(); 
        encounterEffect.Key = effect;
        encounterEffect.Value = value;
        encounterEffect.Life = life;
        return ResolveEncounterEffect(encounterEffect);
    }

    /// <summary>
    /// Applies one effect and returns its description. Any exception, such as a value that does not
    /// parse, is logged and turns into an empty string.
    /// </summary>
    private string ResolveEncounterEffect(EncounterEffect encounterEffect)
    {
        try
        {
            switch (encounterEffect.Key)
            {
                case Effect.NOTHING:
                    return EffectMethods.GetDescription(encounterEffect.Key, 0);

                // CASH uses the value as an amount, while LEVEL_CASH re-reads it as an int and
                // scales it by the current fame level through Utils.GetLevelCash.
                case Effect.CASH:
                case Effect.LEVEL_CASH:
                    long amount = long.Parse(encounterEffect.Value);
                    if (encounterEffect.Key == Effect.LEVEL_CASH)
                    {
                        amount = Utils.GetLevelCash(int.Parse(encounterEffect.Value), FameLevel);
                    }
                    // Positive amounts are earned; zero and negative amounts go to payments with
                    // the absolute value. For example, "-300" pays 300 and 0 pays 0.
                    if (amount > 0)
                    {
                        EarnFromEncounters(amount);
                    }    
                    else
                    {
                        PayForEncounters(Math.Abs(amount));
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, amount);

                case Effect.ITEM:
                    // A positive count adds generated items until the inventory is full; each slot
                    // it can't fill logs an error, and only the names of added items appear. A
                    // negative count removes that many random items, and 0 leaves an empty
                    // description.
                    int itemCount = int.Parse(encounterEffect.Value);
                    string itemEffectDescription;
                    if (itemCount >= 0)
                    {
                        var generatedItems = new List<string>();
                        for (int i = 1; i <= itemCount; i++)
                        {
                            if (!shop.IsInventoryFull)
                            {
                                // Generated items take the summed MOD_FAKES modifier into account.
                                InventoryItem inventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewItem(FameLevel, GetActiveEncounterEffectFakeItemModifier()));
                                generatedItems.Add(inventoryItem.Item.BaseItem.Name);
                                shop.AddInventoryItem(inventoryItem);
                            }
                            else
                            {
                                Debug.LogError("Trying to resolve Effect.ITEM but no inventorySlot available!");
                            }
                        }
                        itemEffectDescription = string.Join(", ", generatedItems);
                    }
                    else
                    {
                        itemEffectDescription = this.shop.RemoveRandomItemForEncounter(Math.Abs(itemCount));
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemCount, 0, itemEffectDescription);

                // Repairs up to the count on distinct random repairable items, improving each
                // one's condition by 1.
                case Effect.ITEM_REPAIR:
                    int itemRepairCount = int.Parse(encounterEffect.Value);
                    List<string> itemRepairDescriptions = new List<string>();
                    List<InventoryItem> repairableItems = this.shop.GetRepairableItems();
                    for (int i = 1; i <= itemRepairCount; i++)
                    {
                        if (repairableItems.Count > 0)
                        {
                            var repairIndex = Utils.GetRandomIndexForList(repairableItems.Count);
                            var itemRepaired = this.shop.GetInventoryItem(repairableItems.ElementAt(repairIndex).Id);
                            itemRepaired.ChangeItemCondition(1, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                            itemRepairDescriptions.Add(itemRepaired.Item.BaseItem.Name);
                            // Removing the pick from the candidate list stops one item from being
                            // repaired twice; once the candidates run out, the remaining
                            // iterations only log warnings.
                            repairableItems.RemoveAt(repairIndex);
                        }
                        else
                        {
                            Debug.LogWarning("Trying to resolve Effect.ITEM_REPAIR but no more repairable item available!");
                        }
                    }
                    // The description gets the requested count even when fewer items were
                    // repaired, along with the names of the ones that were.
                    return EffectMethods.GetDescription(encounterEffect.Key, itemRepairCount, 0, string.Join(", ", itemRepairDescriptions));
                
                // Mirrors ITEM_REPAIR but lowers the condition by 1 on distinct random damageable
                // items.
                case Effect.ITEM_DAMAGE:
                    int itemDamagesCount = int.Parse(encounterEffect.Value);
                    List<string> itemDamageDescriptions = new List<string>();
                    List<InventoryItem> damageableItems = this.shop.GetDamageableItems();
                    for (int i = 1; i <= itemDamagesCount; i++)
                    {
                        if (damageableItems.Count > 0)
                        {
                            var damageIndex = Utils.GetRandomIndexForList(damageableItems.Count);
                            var itemDamaged = this.shop.GetInventoryItem(damageableItems.ElementAt(damageIndex).Id);
                            itemDamaged.ChangeItemCondition(-1, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                            itemDamageDescriptions.Add(itemDamaged.Item.BaseItem.Name);
                            damageableItems.RemoveAt(damageIndex);
                        }
                        else
                        {
                            Debug.LogWarning("Trying to resolve Effect.ITEM_DAMAGE but no more damageable item available!");
                        }
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemDamagesCount, 0, string.Join(", ", itemDamageDescriptions));

                // The same rarity is passed as both minimum and maximum, so the new item has
                // exactly that rarity.
                case Effect.ITEM_RARITY_ADD_1:
                    Rarity itemRarity = RarityMethods.ParseRarity(encounterEffect.Value);
                    string itemName;
                    if (!shop.IsInventoryFull)
                    {
                        InventoryItem inventoryItem = new InventoryItem(ItemGeneratorService.GenerateItemOfMinAndMaxRarity(FameLevel, GetActiveEncounterEffectFakeItemModifier(), itemRarity, itemRarity, null));
                        itemName = inventoryItem.Item.BaseItem.Name;
                        shop.AddInventoryItem(inventoryItem);
                    }
                    else
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM_RARITY_ADD_1 but no inventorySlot available!");
                        // With a full inventory, nothing is added and the description gets an
                        // empty name.
                        itemName = "";
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, 1, 0, itemName);

                // Removes one random item of the parsed rarity; the shop returns the removed name
                // for the description.
                case Effect.ITEM_RARITY_REMOVE_1:
                    Rarity itemRarityRemoved = RarityMethods.ParseRarity(encounterEffect.Value);
                    string itemNameRemove = this.shop.RemoveRandomItemForEncounter(1, rarityToRemove: itemRarityRemoved);
                    return EffectMethods.GetDescription(encounterEffect.Key, -1, 0, itemNameRemove);

                // Removes one random item of the parsed category.
                case Effect.ITEM_CATEGORY_REMOVE_1:
                    ItemCategory itemCategory = ItemCategoryMethods.ParseItemCategory(encounterEffect.Value);
                    string itemNameRemoveByCategory = this.shop.RemoveRandomItemForEncounter(1, categoryToRemove: itemCategory);
                    return EffectMethods.GetDescription(encounterEffect.Key, -1, 0, itemNameRemoveByCategory);

                // Works like ITEM but creates fake items, and a negative count removes only fake
                // items.
                case Effect.ITEM_FAKE:
                    int itemFakeCount = int.Parse(encounterEffect.Value);
                    string itemFakeEffectDescription;
                    if (itemFakeCount >= 0)
                    {
                        var generatedFakeItems = new List<string>();
                        for (int i = 1; i <= itemFakeCount; i++)
                        {
                            if (!shop.IsInventoryFull)
                            {
                                InventoryItem inventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewFakeItem(FameLevel));
                                generatedFakeItems.Add(inventoryItem.Item.BaseItem.Name);
                                shop.AddInventoryItem(inventoryItem);
                            }
                            else
                            {
                                Debug.LogError("Trying to resolve Effect.ITEM but no inventorySlot available!");
                            }
                        }
                        itemFakeEffectDescription = string.Join(", ", generatedFakeItems);
                    }
                    else
                    {
                        itemFakeEffectDescription = this.shop.RemoveRandomItemForEncounter(Math.Abs(itemFakeCount), null, null, isFake: true);
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemFakeCount, 0, itemFakeEffectDescription);

                case Effect.REPUTATION:
                    int reputationAmount = int.Parse(encounterEffect.Value);
                    // Reputation changes by the signed value, which can feed into player fame.
                    this.player.ChangeReputation(reputationAmount);
                    return EffectMethods.GetDescription(encounterEffect.Key, reputationAmount);

                // These keys change nothing now; a copy is stored and its value is summed by
                // GetActiveEncounterEffectModifier until its life runs out.
                case Effect.MOD_CUSTOMERS:
                case Effect.MOD_ITEM_PRICES:
                case Effect.MOD_FAKES:
                    AddActiveEncounterEffect(encounterEffect);
                    return EffectMethods.GetDescription(encounterEffect.Key, int.Parse(encounterEffect.Value), encounterEffect.Life);

                case Effect.EMPLOYEE_HIRE:
                    int hireCount = int.Parse(encounterEffect.Value);
                    // The value goes to the employee generator, but exactly one employee is hired
                    // and described.
                    Employee generatedEmployee = EmployeeGeneratorService.GenerateNewRandomHirableEmployee(this.shop, hireCount);
                    HireEmployee(generatedEmployee);
                    string employeeName = generatedEmployee.GetDescription(true);
                    return EffectMethods.GetDescription(encounterEffect.Key, 1, 0, employeeName);

                case Effect.EMPLOYEE_FIRE:
                    int fireCount = int.Parse(encounterEffect.Value);
                    // Fires up to the count, each one paying its weekly cost; the description gets
                    // the negated requested count.
                    string firedEmployeesNames = FireRandomEmployee(fireCount);
                    return EffectMethods.GetDescription(encounterEffect.Key, -fireCount, 0, firedEmployeesNames);

                case Effect.CONSUME_CHARGE_BRAINWASHER:
                    int numberOfBrainwasherCharges = int.Parse(encounterEffect.Value);
                    // Charges are used through the same path as normal use, so statistics record
                    // them too.
                    ConsumeBrainwashCharge(numberOfBrainwasherCharges);
                    return EffectMethods.GetDescription(encounterEffect.Key, -numberOfBrainwasherCharges);

                case Effect.CONSUME_CHARGE_EXPERT:
                    int numberOfExpertCharges = int.Parse(encounterEffect.Value);
                    ConsumeExpertCharge(numberOfExpertCharges);
                    return EffectMethods.GetDescription(encounterEffect.Key, -numberOfExpertCharges);

                case Effect.FLAVOR_TEXT:
                    // Only passes the stored text to the description, with no change to game
                    // state.
                    return EffectMethods.GetDescription(encounterEffect.Key, 0, 0, encounterEffect.Value);
                    
                default:
                    // Unknown keys are logged and return an empty string, which ResolveChoice
                    // leaves out.
                    Debug.LogError("EncounterEffect " + encounterEffect.ToString() + " not managed by Game.ResolveEncounterEffect!");
                    return "";
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception while resolving EncounterEffect " + encounterEffect.ToString() + ": " + e.ToString());
            return "";
        }
    }

    private void AddActiveEncounterEffect(EncounterEffect encounterEffect)
    {
        // Stores a new object with the copied fields, so aging its Life does not touch the
        // encounter's own effect data.
        EncounterEffect activeEncounterEffect = new EncounterEffect();
        activeEncounterEffect.Id = encounterEffect.Id;
        activeEncounterEffect.EncounterChoiceId = encounterEffect.EncounterChoiceId;
        activeEncounterEffect.Key = encounterEffect.Key;
        activeEncounterEffect.Value = encounterEffect.Value;
        activeEncounterEffect.Life = encounterEffect.Life;
        this.activeEncounterEffects.Add(activeEncounterEffect);
    }

    private void ConsumeActiveEncounterEffects()
    {
        // Each active effect loses life through ConsumeLife before the removal below.
        foreach (var encounterEffect in this.activeEncounterEffects)
        {
            encounterEffect.ConsumeLife();
        }

        // Effects whose life drops to zero are removed; a quest's life of -1 stays. An effect added
        // with the default life of zero is removed on the next new day.
        this.activeEncounterEffects.RemoveAll(x => x.Life == 0);
    }

    /// <summary>
    /// Adds up value/100 over every active effect with the given key. For example, MOD_CUSTOMERS
    /// values "20" and "-10" give 0.2 - 0.1 = 0.1; with none active, the result is 0.
    /// </summary>
    private float GetActiveEncounterEffectModifier(Effect filteredEffect)
    {
        float modifier = 0;
        foreach (var encounterEffect in this.activeEncounterEffects)
        {
            if (encounterEffect.Key == filteredEffect)
            {
                modifier += int.Parse(encounterEffect.Value) / 100f;
            }
        }
        return modifier;
    }

    public float GetActiveEncounterEffectItemPriceModifier()
    {
        // Summed MOD_ITEM_PRICES modifier; no method in this class calls it.
        return GetActiveEncounterEffectModifier(Effect.MOD_ITEM_PRICES);
    }

    public float GetActiveEncounterEffectFakeItemModifier()
    {
        // Summed MOD_FAKES modifier, used when items are generated for encounters.
        return GetActiveEncounterEffectModifier(Effect.MOD_FAKES);
    }

    public float GetActiveEncounterEffectCustomerQueueModifier()
    {
        // Summed MOD_CUSTOMERS modifier, passed to the queue-length generator in OpenShop.
        return GetActiveEncounterEffectModifier(Effect.MOD_CUSTOMERS);
    }

    // -------------------- END GAME ----------

    public void StartInfiniteMode()
    {
        // From here on, the win checks in CompleteEndDay are skipped; the cash loss can still
        // happen.
        this.infiniteMode = true;
    }

    public void SetGameEnding(EndGameType endGameType)
    {
        // Overwrites any earlier ending, and nothing here checks whether one was already set.
        this.gameEnding = endGameType;
    }

    // ---------------- UTIL METHODS ---------


    public override string ToString()
    {
        // Short text listing the player, difficulty, day and shop, built from their own ToString
        // results.
        return String.Format("[GAME: Pc={0}, Difficulty={1}, Day={2}, Shop={3}]", player.ToString(), difficulty.ToString(), day, shop.ToString());
    }

    public string ToJson()
    {
        try
        {
            // JsonUtility serializes the [SerializeField] fields; on an exception the error is
            // logged and null is returned.
            return JsonUtility.ToJson(this);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return null;
    }
}
