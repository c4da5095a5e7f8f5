/*
 * Runs the shared logic of a timed auction screen that a subclass drives. InitializeCommonValues
 * draws a hidden maximum and a starting bid, resets the state and regenerates the rival bidder
 * names. Bids come either from the player, through the bid button or the deal key (both call
 * BidButton), or from a generated rival when an Animator event reaches the scheduled checkpoint.
 * Both kinds go through Bid, which updates the shown offer, computes the next required bid and
 * fires the "bid" trigger. The actionAlreadyCalled flag lets only one bid or end action through
 * until it is cleared, and pausing freezes the Animator and the key watchers together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using Localization;

public abstract class Auction : MonoBehaviour
{
    #region Basic definitions & references
    [SerializeField]
    protected TextMeshProUGUI       directorText;
    [SerializeField]
    private TextMeshProUGUI         actualOfferText;
    [SerializeField]
    protected Button                bidButton,
                                    leaveAuctionButton;
    #endregion

    #region AuctionType independent generic folder
    #region Const
    /// <summary>
    /// Fractions of the item price. A buy auction opens at 45–60% of the final price and rivals
    /// stop at 80–95% of the estimate; a sell auction opens at 55–70% and its cap is 95–105% plus
    /// the rarity modifier.
    /// </summary>
    private const float             AUCTION_BUY_STARTING_BID_MODIFIER_MIN = .45f,
                                    AUCTION_BUY_STARTING_BID_MODIFIER_MAX = .6f,
                                    AUCTION_SELL_STARTING_BID_MODIFIER_MIN = .55f,
                                    AUCTION_SELL_STARTING_BID_MODIFIER_MAX = .7f,

                                    AUCTION_BUY_MAX_BID_MODIFIER_MIN = .8f,
                                    AUCTION_BUY_MAX_BID_MODIFIER_MAX = .95f,
                                    AUCTION_SELL_MAX_BID_MODIFIER_MIN = .95f,
                                    AUCTION_SELL_MAX_BID_MODIFIER_MAX = 1.05f;

    /// <summary>
    /// Number of price increments added per raise in GetNextBid.
    /// </summary>
    private const int               AUCTION_BID_MULTIPLIER = 5;

    /// <summary>
    /// Passed to Utils.GetRandomIndexForTable when EvaluateNextBid picks the Animator checkpoint at
    /// which the next rival bid happens.
    /// </summary>
    private const int               CUSTOMER_BID_CHECKPOINT_TOTAL_NUMBER = 5;

    /// <summary>
    /// Range for how many rival names GenerateAuctionUsersList creates; the upper bound is
    /// inclusive there.
    /// </summary>
    private const int               GENERATED_CUSTOMER_NAMES_MIN = 4,
                                    GENERATED_CUSTOMER_NAMES_MAX = 6;
    #endregion

    /// <summary>
    /// The customer whose item is on auction. Subclasses must assign it before any colored offer
    /// update in a sell auction, because that update reads its InventoryItem.Paid.
    /// </summary>
    protected Customer              auction;
    /// <summary>
    /// Ceiling for rival bids: EvaluateNextBid schedules another rival bid only while nextBid stays
    /// at or below it.
    /// </summary>
    protected long                  maxBid;
    protected SafeLong              currentBid;
    protected string                currentBidder;
    /// <summary>
    /// The amount the next bid, from the player or a rival, must be; Bid publishes it as the
    /// current offer and then computes the following one.
    /// </summary>
    protected long                  nextBid;
    protected List<string>          usersList = new List<string>();

    /// <summary>
    /// Animator checkpoint at which the next rival bid fires. Zero or less means no rival bid is
    /// scheduled, and it starts at the default 0.
    /// </summary>
    private int                     bidCheckPointID;
    /// <summary>
    /// True when the last bid was the player's, which decides the winner at the end.
    /// </summary>
    protected bool                  isPgWinning;

    private bool                    isAuctionPaused = false,
                                    isAuctionSell, // Il nome si riferisce al customer, non al player!!!
                                    isStartingBid = true;

    // Il booleano viene utlizzato per evitare che due azioni avvengano nello stesso momento. actionAlreadyCalled fa in modo che solo una alla volta sia possibile
    protected bool                  actionAlreadyCalled;

    public abstract void            BidButton();
    public abstract void            EndAuction();
    public abstract void            LeaveAuctionButton();
    public abstract void            ExitAuction();

    /// <summary>
    /// Resets all per-auction state, so an instance can be reused for a new auction. For a buy
    /// auction with estimate 10,000 and final price 10,000, maxBid is drawn between 8,000 and 9,500
    /// and nextBid between 4,500 and 6,000, each then rounded by Utils.GetPriceRoundedByIncrement.
    /// </summary>
    protected void InitializeCommonValues(long estimatedPrice, long finalPrice, bool isAuctionSell = false, Rarity itemRarity = Rarity.COMMON)
    {
        this.isAuctionSell = isAuctionSell;

        // Undoes a speed of 0 left by PauseAuctionBeforeExit in an earlier auction.
        GetComponent<Animator> ().speed = 1f;

        maxBid = GetMaxBid(estimatedPrice, this.isAuctionSell, itemRarity);
        nextBid = GetStartingBid(finalPrice, this.isAuctionSell);
        isStartingBid = true;
        isPgWinning = false;
        currentBidder = null;

        isAuctionPaused = false;

        actionAlreadyCalled = false;

        actualOfferText.color = Color.white;

        // Shows an offer of 0 without recoloring, so no customer data is read at this point.
        UpdateActualOffer(0, false, false);

        GenerateAuctionUsersList();
    }
    /// <summary>
    /// Stores the offer and shows it. With setColor, a sell auction turns green only when the offer
    /// is above what the player paid for the item, while a buy auction turns green only when the
    /// player made the offer.
    /// </summary>
    protected void UpdateActualOffer(long newOffer, bool isPlayer, bool setColor = true)
    {
        currentBid = new SafeLong(newOffer);

        actualOfferText.text = TextService.GetLabelAndValue(LocalizationManager.Instance.GetTextByKey("now"), LocalizationManager.Instance.GetLocalizedStringForCurrency(newOffer), false, true);

        if (setColor)
        {
            if (isAuctionSell)
            {
                actualOfferText.color = currentBid.Value > auction.InventoryItem.Paid ? TextService.GREEN_TEXT_COLOR : TextService.RED_TEXT_COLOR;
            }
            else
            {
                actualOfferText.color = isPlayer ? TextService.GREEN_TEXT_COLOR : TextService.RED_TEXT_COLOR;
            }
        }
    }
    #region Utilities
    /// <summary>Usata in SETUP dalla classe figlia per (re-)generare i nomi presenti nella lista</summary>
    protected void GenerateAuctionUsersList()
    {
        usersList.Clear();
        // The int overload of Random.Range excludes its maximum, hence the +1, giving 4, 5 or 6
        // names.
        int usersCount = UnityEngine.Random.Range(GENERATED_CUSTOMER_NAMES_MIN, GENERATED_CUSTOMER_NAMES_MAX + 1);
        for (int i = 0; i < usersCount; i++)
        {
            usersList.Add(DatabaseManager.Instance.DataService.GetRandomGenerality().GetFullName());
        }
    }
    /// <summary>
    /// The multiplier is drawn from the float Random.Range, which includes both ends. For example,
    /// a final price of 2,000 in a sell auction with a draw of 0.6 gives Ceil(1,200) = 1,200 before
    /// rounding.
    /// </summary>
    public static long GetStartingBid(long itemFinalPrice, bool isAuctionSell)
    {
        float   AUCTION_DIRECTION_STARTING_BID_MODIFIER_MIN = isAuctionSell ? AUCTION_SELL_STARTING_BID_MODIFIER_MIN : AUCTION_BUY_STARTING_BID_MODIFIER_MIN,
                AUCTION_DIRECTION_STARTING_BID_MODIFIER_MAX = isAuctionSell ? AUCTION_SELL_STARTING_BID_MODIFIER_MAX : AUCTION_BUY_STARTING_BID_MODIFIER_MAX;


        return Utils.GetPriceRoundedByIncrement(
                Convert.ToInt64(Mathf.Ceil(itemFinalPrice * UnityEngine.Random.Range(AUCTION_DIRECTION_STARTING_BID_MODIFIER_MIN, AUCTION_DIRECTION_STARTING_BID_MODIFIER_MAX))),
                true);
    }
    public static long GetMaxBid(long customerFinalPrice, bool isAuctionSell, Rarity itemRarity)
    {
        // In a sell auction the rarity's modifier from GetPriceModifierForAuctionSell shifts both
        // ends of the 0.95–1.05 range; in a buy auction rarity is ignored.
        float   AUCTION_DIRECTION_MAX_BID_MODIFIER_MIN = isAuctionSell ? AUCTION_SELL_MAX_BID_MODIFIER_MIN + itemRarity.GetPriceModifierForAuctionSell() : AUCTION_BUY_MAX_BID_MODIFIER_MIN,
                AUCTION_DIRECTION_MAX_BID_MODIFIER_MAX = isAuctionSell ? AUCTION_SELL_MAX_BID_MODIFIER_MAX + itemRarity.GetPriceModifierForAuctionSell() : AUCTION_BUY_MAX_BID_MODIFIER_MAX;


        return Utils.GetPriceRoundedByIncrement(
                Convert.ToInt64(Mathf.Ceil(customerFinalPrice * UnityEngine.Random.Range(AUCTION_DIRECTION_MAX_BID_MODIFIER_MIN, AUCTION_DIRECTION_MAX_BID_MODIFIER_MAX))),
                true);
    }
    public static long GetNextBid(long currentOffer)
    {
        // Adds five times the increment that Utils.GetIncrementToIncreasePrice gives for the
        // current offer, then rounds. For example, an increment of 10 turns 500 into 550 before
        // rounding.
        return Utils.GetPriceRoundedByIncrement(currentOffer + Utils.GetIncrementToIncreasePrice(currentOffer) * AUCTION_BID_MULTIPLIER, true);
    }
    #endregion
    /// <summary>
    /// Each enable starts both key watchers, which call the same handlers as the on-screen buttons.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(BidKeyWatcher());
        StartCoroutine(LeaveAuctionKeyWatcher());
    }
    #region Coroutines
    public IEnumerator BidKeyWatcher()
    {
        while (bidButton.gameObject.activeSelf)
        {
            // Waits until the auction is not paused, the bid button is interactable and the deal
            // key is pressed. The extra frame after BidButton makes the next wait start on a later
            // frame.
            yield return new WaitUntil(() => (!isAuctionPaused && bidButton.interactable && ControlsService.GetDealKeyPressed()));

            BidButton();
            yield return null;
        }
    }
    public IEnumerator LeaveAuctionKeyWatcher()
    {
        while (leaveAuctionButton.gameObject.activeSelf)
        {
            // Unlike the bid watcher, this one does not check whether the button is interactable.
            yield return new WaitUntil(() => { return (!isAuctionPaused && ControlsService.GetNoDealKeyPressed()); });

            LeaveAuctionButton();
            yield return null;
        }
    }
    private void OnDisable()
    {
        StopCoroutine(BidKeyWatcher());
        StopCoroutine(LeaveAuctionKeyWatcher());
    }
    private void OnDestroy()
    {
        StopCoroutine(BidKeyWatcher());
        StopCoroutine(LeaveAuctionKeyWatcher());
    }
    #endregion

    #region Animation
    #region Animation event
    /// <summary>
    /// Called by Animator events with the id of the checkpoint reached; a rival bids once the
    /// scheduled checkpoint is reached or passed. In a sell auction it then schedules the next
    /// rival bid. In a buy auction it clears the schedule, so a rival answers only after the player
    /// bids again, since StandardBidButton calls EvaluateNextBid.
    /// </summary>
    private void CustomerBidCheckpoint(int checkpointID)
    {
        if (bidCheckPointID > 0 && checkpointID >= bidCheckPointID)
        {
            Bid(false);

            // Nel caso sia vendita, controlla se la prossima Bid supera il limite
            if (isAuctionSell)
            {
                EvaluateNextBid();
            }
            else
            {
                bidCheckPointID = -1;
            }
        }
    }
    #endregion
    /// <summary>Controlla se il prossimo Bid non supera il limite. Se sì, lo fa; altrimenti non fa nulla e mette bidCheckPointID a -1</summary>
    protected void EvaluateNextBid()
    {
        // For example, with nextBid 9,000 and maxBid 8,500 the schedule is cleared and rivals stop
        // bidding, so the last bidder keeps the lead.
        if (nextBid <= maxBid)
        {
            bidCheckPointID =
                Utils.GetRandomIndexForTable(CUSTOMER_BID_CHECKPOINT_TOTAL_NUMBER);
        }
        else
        {
            bidCheckPointID = -1;
        }
    }
    #endregion

    #region Animation event
    public void ExecuteTimerSound()
    {
        SoundManager.Instance.PlayAuctionTimerSound();
    }
    #endregion

    // In teoria non dovrebbero mai avvenire due azioni di Bid in contemporanea, comunque il sistema ?? gi?? integrato per gestire questi casi
    // Il bid pu?? avvenire solo o quando l'utente preme il pulsante, oppure quando il customer pubblica la sua offerta
    protected void Bid(bool isPlayer)
    {
        // Once set, the flag stays set until ResetActionAlreadyCalled or InitializeCommonValues
        // clears it. Until then, further bids and AuctionBuy's EndAuction return at once.
        if (actionAlreadyCalled)
        {
            return;
        }
        actionAlreadyCalled = true;

        // The offer is published first, so GetNextBid below works from the new current bid.
        UpdateActualOffer(nextBid, isPlayer);
        isPgWinning = isPlayer;
        
        nextBid = GetNextBid(currentBid.Value);

        // After a rival bid the player may bid only if cash covers the new nextBid. After the
        // player's own bid the button is disabled, so the player cannot raise against their own
        // bid.
        if (!isPlayer)
        {
            bidButton.interactable = GameManager.Instance.Game.Cash >= nextBid;
        }
        else
        {
            bidButton.interactable = false;
        }

        // Rivals are named from usersList, never repeating the name that holds the current bid.
        currentBidder = isPlayer ? GameManager.Instance.Game.Player.Nickname : GetNewBidderName();

        directorText.text = TextService.GetAuctionDirectorNewOfferSpeech(currentBidder, currentBid.Value, nextBid);
        StateChange("bid");

        // Only the first bid of an auction plays the start sound.
        if (isStartingBid)
        {
            SoundManager.Instance.PlayAuctionStartSound();
            isStartingBid = false;
        }
        else
        {
            SoundManager.Instance.PlayAuctionOfferSound();
        }
    }
    /// <summary>
    /// Works on a copy so usersList keeps every name. Removing the current bidder still leaves at
    /// least three names, as the list holds four to six.
    /// </summary>
    private string GetNewBidderName()
    {
        List<string> incompleteList = usersList.ToList<string>();
        incompleteList.Remove(currentBidder);

        return incompleteList[Utils.GetRandomIndexForList(incompleteList.Count)];
    }
    /// <summary>
    /// The player's bid; after it, EvaluateNextBid schedules a rival answer if the next bid is
    /// within maxBid.
    /// </summary>
    protected void StandardBidButton()
    {
        Bid(true);
        EvaluateNextBid();
    }
    /// <summary>
    /// Speed 0 stops Animator events, so no rival bid or timer sound fires, and isAuctionPaused
    /// holds both key watchers. ReturnToAuction reverses both.
    /// </summary>
    protected void PauseAuctionBeforeExit()
    {
        GetComponent<Animator>().speed = 0;
        isAuctionPaused = true;

        AllWindowsCanvas.Instance.ShowAuctionInterruptedWindow(this);
        SoundManager.Instance.PlayAlertSound();
    }
    public void ReturnToAuction()
    {
        GetComponent<Animator>().speed = 1;
        isAuctionPaused = false;
    }
    #region Animator
    protected void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }
    #endregion

    #region End of auction
    /// <summary>
    /// Shows the end window with the last bidder and price, and plays the win or lose sound
    /// according to isPgWinning.
    /// </summary>
    protected void PerformCommonEndOfAuctionBuyOperations()
    {
        AllWindowsCanvas.Instance.ShowEndAuctionWindow(this, currentBidder, currentBid.Value);

        if (isPgWinning)
        {
            SoundManager.Instance.PlayAuctionWinSound();
        }
        else
        {
            SoundManager.Instance.PlayAuctionLoseSound();
        }
    }
    #endregion

    #region Not sure if I need to keep it
    public void ResetActionAlreadyCalled()
    {
        actionAlreadyCalled = false;
    }
    #endregion
    #endregion
}
