using System.Collections;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop floor: the day's customers come in turn, as GameSimulatorTest takes them. A buyer asks
/// for an item of the shop, a seller or a pawner brings one; the player raises or lowers the offer
/// and makes it or walks away, and Trade answers. An ENCOUNTER customer talks instead, through its
/// dialogues and choices. After the last customer the day ends.
/// </summary>
public class MainGameCanvas : MonoBehaviour
{
    /// <summary>
    /// An offer this far below (above, to a buyer) the customer's price is likely taken as an
    /// insult, so it asks for confirmation first. Example: to a seller asking 1000, 490 is a bad
    /// offer and 500 is not.
    /// </summary>
    private const float BAD_OFFER_PERCENTAGE = 0.5f;

    [SerializeField] private MainGameDirector mainGameDirector;
    [SerializeField] private TabletCanvas tabletCanvas;
    [SerializeField] private CustomerAsset customerAsset;
    [SerializeField] private Image baloonBorder;
    [SerializeField] private Image baloonLabelBackground;
    [SerializeField] private TextMeshProUGUI baloonLabel;
    [SerializeField] private TextMeshProUGUI baloonText;
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private TextMeshProUGUI itemDescription;
    [SerializeField] private TextMeshProUGUI customerOfferText;
    [SerializeField] private TextMeshProUGUI playerOfferText;
    [SerializeField] private Button brainwashButton;
    [SerializeField] private ChoiceButton choiceButton1;
    [SerializeField] private ChoiceButton choiceButton2;
    [SerializeField] private ChoiceButton choiceButton3;
    [SerializeField] private ChoiceButton choiceButton4;

    private Game game;
    private int customerIndex;
    private Customer customer;
    /// <summary>
    /// The running trade; null between trades and during an encounter.
    /// </summary>
    private Trade trade;
    private long playerOffer;

    private ChoiceButton[] ChoiceButtons { get => new[] { choiceButton1, choiceButton2, choiceButton3, choiceButton4 }; }

    /// <summary>
    /// Sellers and pawners are paid by the player, buyers pay the player.
    /// </summary>
    private bool IsPlayerPaying { get => customer.Type != CustomerType.BUYER; }

    private void Update()
    {
        // An open window takes the keys.
        if (game == null || AllWindowsCanvas.Instance.IsWindowOpen)
        {
            return;
        }

        if (customer != null && customer.Type == CustomerType.ENCOUNTER)
        {
            bool[] choiceKeys = { ControlsService.GetDialogueChoiceButton1Pressed(), ControlsService.GetDialogueChoiceButton2Pressed(),
                ControlsService.GetDialogueChoiceButton3Pressed(), ControlsService.GetDialogueChoiceButton4Pressed() };
            for (int i = 0; i < choiceKeys.Length; i++)
            {
                if (choiceKeys[i])
                {
                    ChoiceButtons[i].ClickButton();
                }
            }
        }
        else if (ControlsService.GetDealKeyPressed())
        {
            DealButton(true);
        }
        else if (ControlsService.GetNoDealKeyPressed())
        {
            NoDealButton();
        }
        else if (ControlsService.GetIncrementOfferKeyPressed(false))
        {
            ChangeOfferButton(true);
        }
        else if (ControlsService.GetDecrementOfferKeyPressed(false))
        {
            ChangeOfferButton(false);
        }
    }

    #region Customers queue

    public void ReadyToOpenShop()
    {
        game = GameManager.Instance.Game;
        game.OpenShop();
        customerIndex = -1;
        NextCustomer();
    }

    /// <summary>
    /// Called when a customer leaves: after the end-of-trade window (false), or at once after a
    /// trade without a deal (true), which plays the failure sound.
    /// </summary>
    public void ReadyToNextCustomer(bool isNoDeal)
    {
        if (isNoDeal)
        {
            SoundManager.Instance.PlayEndTradeFailureSound();
        }
        NextCustomer();
    }

    private void NextCustomer()
    {
        trade = null;
        while (++customerIndex < game.Customers.Count)
        {
            customer = game.Customers[customerIndex];
            if (IsCustomerReady(customer))
            {
                ShowCustomer();
                return;
            }
        }

        customer = null;
        mainGameDirector.GoToEndDay();
    }

    /// <summary>
    /// As in GameSimulatorTest: a buyer whose item is gone or locked asks for another sellable one
    /// and is skipped when there is none; a seller or a pawner brings a new item and is skipped
    /// when the inventory is full.
    /// </summary>
    private bool IsCustomerReady(Customer customer)
    {
        switch (customer.Type)
        {
            case CustomerType.ENCOUNTER:
                return true;
            case CustomerType.BUYER:
                if (customer.HasInventoryItem && game.Shop.HasInventoryItem(customer.InventoryItem.Id) && !customer.InventoryItem.Locked)
                {
                    return true;
                }
                if (!game.Shop.HasSellableItems())
                {
                    return false;
                }
                CustomerGeneratorService.AssignNewItemForBuyerCustomer(customer, game.Difficulty, game.Shop, game.GetActiveEncounterEffectItemPriceModifier());
                return true;
            default:
                if (game.Shop.IsInventoryFull)
                {
                    return false;
                }
                CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(customer, game.FameLevel, game.Difficulty, game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false, game.GetActiveEncounterEffectItemPriceModifier(), game.GetActiveEncounterEffectFakeItemModifier());
                return true;
        }
    }

    private void ShowCustomer()
    {
        customerAsset.Initialize(customer);
        baloonLabel.text = customer.GetNameForBaloonLabel();
        baloonLabel.color = customer.Type.GetTextColor();
        baloonBorder.color = customer.Type.GetBaloonBorderColor();
        baloonLabelBackground.color = customer.Type.GetBaloonLabelBackgroundColor();

        if (customer.Type == CustomerType.ENCOUNTER)
        {
            itemAsset.Invisibilize();
            itemDescription.text = customerOfferText.text = playerOfferText.text = "";
            brainwashButton.interactable = false;
            ShowDialogue(customer.Encounter.FirstDialogue);
            return;
        }

        HideChoices();
        trade = new Trade(customer, game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA));
        // The player starts from his own estimate of the item.
        playerOffer = customer.InventoryItem.EstimatedPrice;
        ChangeOffer(0);
        itemAsset.Initialize(customer.InventoryItem.Item, true);
        ShowTrade();
    }

    #endregion

    #region Trade

    /// <summary>
    /// The raise and lower buttons (and keys): one price increment at a time. The player cannot
    /// offer more cash than he has.
    /// </summary>
    public void ChangeOfferButton(bool increment)
    {
        if (trade == null || trade.LastCall)
        {
            return;
        }
        ChangeOffer(increment ? Utils.GetIncrementToIncreasePrice(playerOffer) : -Utils.GetIncrementToIncreasePrice(playerOffer - 1));
        ShowTrade();
    }

    private void ChangeOffer(long delta)
    {
        playerOffer += delta;
        if (IsPlayerPaying && playerOffer > game.Cash)
        {
            playerOffer = game.Cash;
        }
        playerOffer = System.Math.Max(0, playerOffer);
    }

    /// <summary>
    /// Makes the offer. A customer's price at least as good for the player as his offer, or the
    /// price of a last call, is taken as it is, as GameSimulatorTest does; otherwise the offer goes
    /// to Trade.CounterOffer, after a confirmation when it is a bad offer (checkBadOffer false
    /// skips it, from BadOfferWarningWindow).
    /// </summary>
    public void DealButton(bool checkBadOffer)
    {
        if (trade == null)
        {
            return;
        }

        bool isCustomerOfferTaken = trade.LastCall || (trade.CustomerOffer > -1 && (IsPlayerPaying ? trade.CustomerOffer <= playerOffer : trade.CustomerOffer >= playerOffer));
        long offer = isCustomerOfferTaken ? trade.CustomerOffer : playerOffer;

        if (IsPlayerPaying && offer > game.Cash)
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
                TextService.InsufficientSomething(TextService.Cash()));
            return;
        }

        if (isCustomerOfferTaken)
        {
            CloseDeal(offer);
            return;
        }

        if (checkBadOffer && IsBadOffer(offer))
        {
            AllWindowsCanvas.Instance.ShowBadOfferWarningWindow(this, offer);
            return;
        }

        trade.CounterOffer(offer);

        if (trade.Deal)
        {
            // The agreed price is the customer's, which Trade leaves in CustomerOffer.
            CloseDeal(trade.CustomerOffer);
        }
        else if (trade.NoDeal)
        {
            if (trade.IdentifiedAsFake)
            {
                customer.InventoryItem.IdentifyAsFakeByBuyer();
                StartCoroutine(ShowIdentifiedAsFakeWindow());
            }
            EndWithoutDeal();
        }
        else
        {
            ShowTrade();
        }
    }

    /// <summary>
    /// The customer's price is the one the player would be making the offer to: the last it named,
    /// else the estimate Trade compares with.
    /// </summary>
    private bool IsBadOffer(long offer)
    {
        long customerPrice = trade.CustomerOffer > -1 ? trade.CustomerOffer : customer.EstimatedPrice;
        return IsPlayerPaying ? offer < customerPrice * (1f - BAD_OFFER_PERCENTAGE) : offer > customerPrice * (1f + BAD_OFFER_PERCENTAGE);
    }

    public void NoDealButton()
    {
        if (trade != null)
        {
            EndWithoutDeal();
        }
    }

    /// <summary>
    /// The brainwasher talks the customer into the player's offer, for one charge.
    /// </summary>
    public void BrainwashButton()
    {
        if (trade == null || game.Shop.BrainwashCharges <= 0)
        {
            return;
        }
        game.ConsumeBrainwashCharge();
        CloseDeal(playerOffer);
    }

    private void CloseDeal(long price)
    {
        trade = null;
        switch (customer.Type)
        {
            case CustomerType.SELLER:
                game.Buy(customer.InventoryItem, price);
                break;
            case CustomerType.BUYER:
                game.Sell(customer.InventoryItem, price);
                break;
            case CustomerType.PAWNER:
                game.PawnStarted(customer.InventoryItem, price, customer.EstimatedPrice);
                break;
        }
        game.EndDeal(true);
        StartCoroutine(ShowEndTradeWindow(price));
    }

    /// <summary>
    /// The window opens on the next frame, after a confirmation window that led here has closed.
    /// </summary>
    private IEnumerator ShowEndTradeWindow(long price)
    {
        yield return null;
        AllWindowsCanvas.Instance.ShowEndTradeWindow(this, customer, price);
    }

    /// <summary>
    /// The buyer who found out a fake has left; as ShowEndTradeWindow, the window opens on the next frame.
    /// </summary>
    private IEnumerator ShowIdentifiedAsFakeWindow()
    {
        yield return null;
        AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
            LocalizationManager.Instance.GetTextByKey("tradeIdentifiedAsFake"));
    }

    private void EndWithoutDeal()
    {
        trade = null;
        game.EndDeal(false);
        ReadyToNextCustomer(true);
    }

    private void ShowTrade()
    {
        string customerOffer = trade.CustomerOffer > -1 ? LocalizationManager.Instance.GetLocalizedStringForCurrency(trade.CustomerOffer) : TextService.UnkownValue();
        string baloonKey = trade.LastCall ? "tradeLastCall" : trade.CustomerOffer > -1 ? "tradeCustomerOffer" : "tradeAskOffer";
        baloonText.text = TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey(baloonKey), "price", customerOffer);
        customerOfferText.text = customerOffer;
        playerOfferText.text = LocalizationManager.Instance.GetLocalizedStringForCurrency(playerOffer);
        itemDescription.text = customer.InventoryItem.GetDescription(ItemDescriptionType.COMPACT);
        brainwashButton.interactable = game.Shop.BrainwashCharges > 0;
    }

    public void ScanCustomerButton()
    {
        tabletCanvas.ScanCustomer(customer);
    }

    /// <summary>
    /// The scan of the customer's item offers the expert's quick estimate.
    /// </summary>
    public void ScanItemButton()
    {
        if (trade != null)
        {
            tabletCanvas.ScanItem(customer.InventoryItem, true, true, ItemDescriptionType.FULL, customer.Type == CustomerType.PAWNER);
        }
    }

    #endregion

    #region Encounter

    private void ShowDialogue(EncounterDialogue dialogue)
    {
        baloonText.text = dialogue.Description;
        ChoiceButton[] choiceButtons = ChoiceButtons;
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            choiceButtons[i].gameObject.SetActive(i < dialogue.ChoiceList.Count);
            if (i < dialogue.ChoiceList.Count)
            {
                EncounterChoice choice = dialogue.ChoiceList[i];
                // A special choice shows its condition, and its label only when the condition holds.
                choiceButtons[i].Initialize(choice.ConditionKey.IsSpecial() ? choice.GetDescription(game) : choice.GetLabel(game.FameLevel),
                    "EncounterChoiceButton", choice, choice.ConditionKey.IsSpecial(), choice.ConditionKey.IsValid(choice.ConditionValue, game));
            }
        }
    }

    /// <summary>
    /// A choice leads to the next dialogue, or, when final, applies its effects and shows what
    /// happened, with a single button to let the next customer in.
    /// </summary>
    private void EncounterChoiceButton(EncounterChoice choice)
    {
        if (!choice.IsFinal)
        {
            ShowDialogue(customer.Encounter.GetDialogue(choice.NextEncounterDialogueId));
            return;
        }

        baloonText.text = game.ResolveEncounterChoice(choice, customer.Encounter);
        HideChoices();
        choiceButton1.gameObject.SetActive(true);
        choiceButton1.Initialize(LocalizationManager.Instance.GetTextByKey("continue"), "EndEncounterButton");
    }

    private void EndEncounterButton()
    {
        ReadyToNextCustomer(false);
    }

    private void HideChoices()
    {
        foreach (ChoiceButton choiceButton in ChoiceButtons)
        {
            choiceButton.gameObject.SetActive(false);
        }
    }

    #endregion
}
