/*
 * Turns localized texts from LocalizationManager into the strings shown on screen: fixed words,
 * rich-text colour and size tags, signed coloured values, and labels with values. Most builders
 * look up a key, often made by appending an enum name that is lower-cased and then capitalized,
 * and fill {name} placeholders through ReplacePlaceholders. Amounts of money go through Currency,
 * so their formatting is left to LocalizationManager. Good and bad outcomes are coloured with the
 * two fixed text colours.
 */
using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;

/// <summary>
/// Builds the texts shown on screen from the localized texts: words, rich-text colours and sizes,
/// labels with values, and the longer descriptions. Placeholders in the texts are written {name}.
/// </summary>
public static class TextService
{
    #region Constants

    /// <summary>
    /// Used by ColoredValue, the auction ad and the quick estimate texts for good and bad outcomes;
    /// ColoredText reads only r, g and b, so the alpha here has no effect.
    /// </summary>
    public static readonly Color32 GREEN_TEXT_COLOR = new Color32(46, 139, 59, 255);
    public static readonly Color32 RED_TEXT_COLOR = new Color32(196, 48, 43, 255);

    /// <summary>
    /// The currencies the options offer; OptionsService.CurrencyId is the index.
    /// </summary>
    public static readonly string[] CURRENCY_LIST = { "$", "€", "£", "¥" };

    #endregion

    #region Formatting

    /// <summary>
    /// All key lookups in this class pass through here; keys are often built by the callers from
    /// enum names, so renaming an enum value changes the key looked up.
    /// </summary>
    private static string Text(string key)
    {
        return LocalizationManager.Instance.GetTextByKey(key);
    }

    private static string Currency(long amount)
    {
        return LocalizationManager.Instance.GetLocalizedStringForCurrency(amount);
    }

    /// <summary>
    /// Upper-cases the first character only: "lucky_guy" gives "Lucky_guy".
    /// </summary>
    public static string Capitalize(string text)
    {
        // Null and empty strings come back unchanged. Only the first character changes, so
        // "ACCEPTED" stays "ACCEPTED", and char.ToUpper follows the current culture.
        return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
    }

    public static string ColoredText(Color32 color, string text)
    {
        // Writes r, g and b as two hex digits each, so (46, 139, 59) gives <color=#2E8B3B>; with
        // no alpha in the tag, the text is drawn opaque.
        return string.Format("<color=#{0:X2}{1:X2}{2:X2}>{3}</color>", color.r, color.g, color.b, text);
    }

    public static string SizedText(int size, string text)
    {
        // The size is written as a bare number, with no unit.
        return "<size=" + size + ">" + text + "</size>";
    }

    /// <summary>
    /// A signed value, green when its sign is the good one and red otherwise (0 stays plain),
    /// as an amount of money when isCurrency, in brackets when inBrackets.
    /// </summary>
    public static string ColoredValue(long value, bool isCurrency, bool inBrackets, bool positiveIsGood)
    {
        // The sign is written by hand and only the magnitude is formatted, so the currency
        // formatter never sees a negative: -250 as currency gives "-" followed by Currency(250).
        // long.MinValue makes Math.Abs throw OverflowException.
        string text = (value > 0 ? "+" : value < 0 ? "-" : "")
            + (isCurrency ? Currency(Math.Abs(value)) : Math.Abs(value).ToString());
        // The brackets go around the sign too, giving "(+5)".
        if (inBrackets)
            text = "(" + text + ")";

        // Zero stays uncoloured. Otherwise the text is green when the sign matches positiveIsGood:
        // -10 with positiveIsGood false is green, and +10 with false is red.
        return value == 0 ? text : ColoredText((value > 0) == positiveIsGood ? GREEN_TEXT_COLOR : RED_TEXT_COLOR, text);
    }

    /// <summary>
    /// "label: value"; newLine puts the value on the next line, withColon false leaves the colon
    /// out ("[Cash $500]").
    /// </summary>
    public static string GetLabelAndValue(string label, string value, bool newLine = false, bool withColon = true)
    {
        // With the defaults, "Cash" and "$500" give "Cash: $500". StartDayCanvas passes newLine
        // true and withColon false, which puts the title and the description on separate lines.
        return label + (withColon ? ":" : "") + (newLine ? "\n" : " ") + value;
    }

    public static string ReplacePlaceholders(string text, params KeyValuePair<string, string>[] placeholders)
    {
        // Pairs are applied in order, and each pass works on the text the previous one produced,
        // so a value that contains a later {key} is replaced as well. A key absent from the text
        // changes nothing, and matching is case-sensitive.
        foreach (KeyValuePair<string, string> placeholder in placeholders)
        {
            text = text.Replace("{" + placeholder.Key + "}", placeholder.Value);
        }
        return text;
    }

    public static string ReplacePlaceholders(string text, string key, string value)
    {
        return ReplacePlaceholders(text, new KeyValuePair<string, string>(key, value));
    }

    private static KeyValuePair<string, string> Pair(string key, string value)
    {
        return new KeyValuePair<string, string>(key, value);
    }

    public static string GetActualValueOnTotalValue(int actualValue, int totalValue)
    {
        // Both numbers are written as given, so 7 and 5 give "7/5".
        return actualValue + "/" + totalValue;
    }

    public static string GetCurrencyCharacter()
    {
        // CurrencyId indexes the four-entry array directly; a value outside 0 to 3 throws
        // IndexOutOfRangeException.
        return CURRENCY_LIST[OptionsService.CurrencyId];
    }

    #endregion

    #region Words

    public static string Cash()
    {
        return Text("cash");
    }

    public static string Item()
    {
        return Text("item");
    }

    public static string Employee()
    {
        return Text("employee");
    }

    public static string EmployeeSlots()
    {
        return Text("employeeSlots");
    }

    public static string InventorySlots()
    {
        return Text("inventorySlots");
    }

    public static string Fake()
    {
        return Text("fake");
    }

    public static string Warning()
    {
        return Text("warning");
    }

    public static string UnkownValue()
    {
        return Text("unknownValue");
    }

    public static string NothingHappens()
    {
        return Text("nothingHappens");
    }

    #endregion

    #region Trade

    /// <summary>
    /// What was agreed with the customer: the item bought, sold or pawned and the price.
    /// </summary>
    public static string AcceptedOffer(Customer customer, long offer)
    {
        // The key follows the pattern used throughout this class: an enum value named AB_CD gives
        // "acceptedOfferAb_cd", because only the first letter is raised. The customer must hold an
        // InventoryItem, since its base item name fills {item}.
        return ReplacePlaceholders(Text("acceptedOffer" + Capitalize(customer.Type.ToString().ToLower())),
            Pair("item", customer.InventoryItem.Item.BaseItem.Name), Pair("price", Currency(offer)));
    }

    public static string GetEndTradeWindowTitle(CustomerType customerType)
    {
        return Text("endTradeTitle" + Capitalize(customerType.ToString().ToLower()));
    }

    public static string BadOfferCheckDescription(long offer)
    {
        return ReplacePlaceholders(Text("badOfferCheckDescription"), "offer", Currency(offer));
    }

    #endregion

    #region Auctions

    public static string AuctionEndedDescription(string winner, long price)
    {
        return ReplacePlaceholders(Text("auctionEndedDescription"), Pair("winner", winner), Pair("price", Currency(price)));
    }

    public static string GetAuctionAdTitle(AuctionType auctionType)
    {
        return Text("auctionAdTitle" + Capitalize(auctionType.ToString().ToLower()));
    }

    /// <summary>
    /// The auction description followed by the fame level needed, green when reached.
    /// </summary>
    public static string GetAuctionAdDescription(AuctionEvent auctionEvent, bool isFameLevelEnough, FameLevel fameLevelNeeded, Rarity minimumRarity)
    {
        // Two blank lines separate the description from the fame line. The needed level always
        // gets a "+", and its colour depends only on isFameLevelEnough.
        return GetAuctionDescription(auctionEvent.AuctionType, auctionEvent.ItemsNumber, minimumRarity) + "\n\n"
            + GetLabelAndValue(FameLevelMethods.GetEnumName(),
                ColoredText(isFameLevelEnough ? GREEN_TEXT_COLOR : RED_TEXT_COLOR, fameLevelNeeded.GetName() + "+"));
    }

    public static string GetAuctionDescription(AuctionType auctionType, int itemsNumber, Rarity minimumRarity)
    {
        return ReplacePlaceholders(Text("auctionDescription" + Capitalize(auctionType.ToString().ToLower())),
            Pair("items", itemsNumber.ToString()), Pair("rarity", minimumRarity.GetName()));
    }

    public static string GetAuctionDirectorStartingSpeech(AuctionType auctionType, long startingBid)
    {
        return ReplacePlaceholders(Text("auctionDirectorStart" + Capitalize(auctionType.ToString().ToLower())), "bid", Currency(startingBid));
    }

    public static string GetAuctionDirectorNewOfferSpeech(string bidder, long currentBid, long nextBid)
    {
        // All three values are inserted as given; the next bid is computed by the caller.
        return ReplacePlaceholders(Text("auctionDirectorNewOffer"),
            Pair("bidder", bidder), Pair("bid", Currency(currentBid)), Pair("nextBid", Currency(nextBid)));
    }

    public static string GetAuctionSellFakeItemWindowDescription(int reputationChange)
    {
        // The whole label and value, already coloured, fills {reputation}: a positive change is
        // green and a negative one red.
        return ReplacePlaceholders(Text("auctionSellFakeItemDescription"), "reputation",
            GetLabelAndValue(ReputationLevelMethods.GetEnumName(), ColoredValue(reputationChange, false, false, true)));
    }

    #endregion

    #region Help

    public static string GetCharacterAttributesHelp()
    {
        return Text("characterAttributesHelp");
    }

    public static string GetCustomerAttributesInfoDescription()
    {
        return Text("customerAttributesInfo");
    }

    public static string InventorySectionInfoButton()
    {
        return Text("inventorySectionInfo");
    }

    public static string GetStampInfoDescriptio(StampType stampType)
    {
        // EXPERT_ESTIMATE looks up "stampInfoExpert_estimate", and FAKE looks up "stampInfoFake".
        return Text("stampInfo" + Capitalize(stampType.ToString().ToLower()));
    }

    #endregion

    #region End game and tablet

    /// <summary>
    /// The value is the cash goal for WIN_CASH and the number of days for WIN_DAYS.
    /// </summary>
    public static string GetEndGameDescription(EndGameType endGameType, long value)
    {
        // Only WIN_CASH formats the value as money; every other end type, WIN_DAYS included,
        // formats it as a localized number.
        return ReplacePlaceholders(Text("endGame" + Capitalize(endGameType.ToString().ToLower())), "value",
            endGameType == EndGameType.WIN_CASH ? Currency(value) : LocalizationManager.Instance.GetLocalizedStringForNumber(value));
    }

    public static string GetSkillIncrementPriceText(int price)
    {
        // The int price is widened to long for Currency.
        return ReplacePlaceholders(Text("skillIncrementPrice"), "price", Currency(price));
    }

    public static string GetUpgradeShopButtonText(bool isLastShop)
    {
        return Text(isLastShop ? "maxReached" : "tabletShopUpgradeShop");
    }

    public static string InsufficientSomething(string something)
    {
        // The text passed in is inserted as is, with no lookup or capitalization.
        return ReplacePlaceholders(Text("insufficientSomething"), "something", something);
    }

    #endregion

    #region Scans and tasks

    public static string QuickEstimateSuccessDescription(long estimatedPrice, long previousEstimatedPrice, bool identifiedAsFake)
    {
        // The red fake notice is appended after two blank lines, and only when identifiedAsFake is
        // true.
        return ReplacePlaceholders(Text("quickEstimateSuccess"), Pair("price", Currency(estimatedPrice)), Pair("previous", Currency(previousEstimatedPrice)))
            + (identifiedAsFake ? "\n\n" + ColoredText(RED_TEXT_COLOR, Text("quickEstimateFake")) : "");
    }

    public static string QuickEstimateFailDescription()
    {
        return Text("quickEstimateFail");
    }

    public static string RequestedTaskDescription(Employee employee, InventoryItemTask task)
    {
        // The task's Life goes through DaysLeft, so exactly one day uses the singular text.
        return ReplacePlaceholders(Text("employeeTaskRequestedDescription"), Pair("emp", employee.Type.GetName()),
            Pair("cost", Currency(task.Cost)), Pair("days", DaysLeft(task.Life)));
    }

    public static string DaysLeft(int days)
    {
        // Only 1 takes the singular key; 0 and negative counts use the plural key.
        return ReplacePlaceholders(Text(days == 1 ? "dayLeft" : "daysLeft"), "days", days.ToString());
    }

    #endregion

    #region Effect modifiers and charges

    public static string DailyCustomersModifier(int percent, int life)
    {
        return Modifier("modDailyCustomers", percent, life, true);
    }

    public static string ItemPricesModifier(int percent, int life)
    {
        return Modifier("modItemPrices", percent, life, true);
    }

    public static string FakeItemsModifier(int percent, int life)
    {
        // Fewer fake items count as good, so a negative percent shows green here, while the two
        // modifiers above show a rise as green.
        return Modifier("modFakeItems", percent, life, false);
    }

    private static string Modifier(string key, int percent, int life, bool positiveIsGood)
    {
        // Percent 20 and life 3 with positiveIsGood true give the label, a green "+20", then "%
        // (", the days-left text and ")". The % sign sits outside the colour tag.
        return GetLabelAndValue(Text(key), ColoredValue(percent, false, false, positiveIsGood) + "% (" + DaysLeft(life) + ")");
    }

    /// <summary>
    /// The charges of an employee type that a choice needs (or uses up as an effect, a negative value), with the
    /// shop's current charges unless they are -1.
    /// </summary>
    public static string ConsumeChargesLabel(EmployeeType employeeType, int charges, int currentCharges, bool isEffect)
    {
        // withColon follows isEffect: a requirement shows no colon and a plain count, while an
        // effect shows a colon and a signed value, so -2 shows as a red "-2". The charge sprite
        // follows the number, and -1 for currentCharges leaves out the bracketed count.
        return GetLabelAndValue(Capitalize(employeeType.GetName()) + " " + Text("charges"),
            (isEffect ? ColoredValue(charges, false, false, true) : charges.ToString()) + "<sprite name=\"Charge\">"
            + (currentCharges == -1 ? "" : " (" + currentCharges + ")"), false, isEffect);
    }

    #endregion
}
