/*
 * Runs one haggling session between the player and a buyer, seller or pawner. The constructor
 * fixes a threshold price from the customer's EstimatedPrice and the player's charisma, and may
 * open with the customer's own offer. Each later CounterOffer call records the player's price and
 * may end the trade as a deal or no deal; otherwise it moves the customer's offer toward the
 * player. Callers read the public flags and offers as the result, and once NoDeal or LastCall is
 * set, further counter-offers are refused.
 */
using UnityEngine;

public class Trade
{
    /// <summary>
    /// Base share by which the player can move a customer away from their estimate; charisma adds
    /// to it when the threshold is set.
    /// </summary>
    private const float BASE_DISCOUNT_PERCENTAGE = 0.2f;

    /// <summary>
    /// Base chance that the customer names a price before the player does.
    /// </summary>
    private const float ASK_OFFER_PROBABILITY = 0.5f;
    private const float ASK_OFFER_IMPATIENT_PROBABILITY_MODIFIER = 0.2f;
    private const float ASK_OFFER_NO_ESTIMATE_MODIFIER = 0.2f;

    /// <summary>
    /// Per-offer growth of the last-call chance; a charisma-based modifier is subtracted from it.
    /// </summary>
    private const float LAST_CALL_INCREMENTAL_PROBABILITY = 0.3f;
    private const float LAST_CALL_IMPATIENT_PROBABILITY = 0.2f;
    private const int LAST_CALL_PATIENT_TURNS = 1;

    private const float NO_DEAL_FUCK_OFF_PROBABILITY = 0.1f;

    /// <summary>
    /// Per greed point, shrinks the 5% concession a customer makes after an offer beyond the
    /// threshold.
    /// </summary>
    private const float BAD_COUNTER_OFFER_GREED_MODIFIER = -0.01f;
    private const float BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE = 0.05f;

    /// <summary>
    /// Per greed point, shrinks the share of the gap that a customer concedes on an ordinary
    /// counter-offer.
    /// </summary>
    private const float COUNTER_OFFER_GREED_MODIFIER = -0.1f;
    private const float COUNTER_OFFER_BASE_MODIFIER = 0.6f;

    /// <summary>
    /// Base chance that a buyer spots a fake, before the competence, charisma and expert-estimate
    /// adjustments.
    /// </summary>
    private const float IDENTIFY_FAKE_NPC_PROBABILITY = 0.8f;
    private const float IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER = 0.1f;
    private const float IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER = 0.1f;

    private const float IDENTIFY_FAKE_DISCOUNT = 0.6f;


    private readonly Customer customer;
    private bool deal = false;
    private bool noDeal = false;
    private bool identifiedAsFake = false;
    private bool lastCall = false;
    private bool wtfAreUKiddingMe = false;

    /// <summary>
    /// -1 marks that the customer has not named a price yet; the first CounterOffer call replaces
    /// it with EstimatedPrice.
    /// </summary>
    private SafeLong customerOffer = new SafeLong(-1L);
    private long playerOffer = -1;
    private int offerCount = 0;

    private readonly int playerCharisma;
    /// <summary>
    /// Worst price the customer will still consider, fixed at construction; player offers beyond it
    /// set WtfAreUKiddingMe.
    /// </summary>
    private readonly long thresholdPrice;

    #region Getters & Setters

    public Customer Customer { get => customer; }
    public bool Deal { get => deal; set => deal = value; }
    public bool NoDeal { get => noDeal; set => noDeal = value; }
    public bool IdentifiedAsFake { get => identifiedAsFake; set => identifiedAsFake = value; }
    public bool LastCall { get => lastCall; set => lastCall = value; }
    public bool WtfAreUKiddingMe { get => wtfAreUKiddingMe; set => wtfAreUKiddingMe = value; }
    public long CustomerOffer { get => customerOffer.Value; set => customerOffer = new SafeLong(value); }
    public long PlayerOffer { get => playerOffer; set => playerOffer = value; }
    public int OfferCount { get => offerCount; set => offerCount = value; }

    #endregion Getters & Setters


    public Trade(Customer customer, int playerCharisma)
    {
        this.customer = customer;
        this.playerCharisma = playerCharisma;
        // The threshold is computed from customer.EstimatedPrice here, so that price must already
        // be assigned.
        this.thresholdPrice = CalculateThresholdPrice();

        if (this.customer.Type != CustomerType.BUYER && this.customer.Type != CustomerType.SELLER && this.customer.Type != CustomerType.PAWNER)
        {
            string errorMessage = "Customer is neither seller nor buyer nor pawner";
            Debug.LogError(errorMessage);
            throw new UnityException(errorMessage);
        }

        // The player counts as having an estimate when the item's own EstimatedPrice is above
        // zero.
        if (CheckIfCustomerStartsWithOffer(this.customer.Impatient, this.customer.InventoryItem.EstimatedPrice > 0))
        {
            this.customerOffer = new SafeLong(this.customer.EstimatedPrice); // The customer starts swapping.
        }
    }

    /// <summary>
    /// The order of steps matters. The fake check and the acceptance check come first. LastCall and
    /// WtfAreUKiddingMe are set next, because CheckNoDeal and CalculateNewOffer read them.
    /// </summary>
    public void CounterOffer(long counterOffer)
    {
        if (noDeal || lastCall)
        {
            Debug.LogError("Trade is not updatable");
            return;
        }

        playerOffer = counterOffer;
        ++offerCount;

        if (customerOffer.Value == -1)
        {
            customerOffer = new SafeLong(customer.EstimatedPrice);
        }

        // Only a buyer handed a fake can spot it, and spotting it ends the trade at once.
        if (customer.Type == CustomerType.BUYER && customer.InventoryItem.Item.Fake && CheckIdentifiedAsFake())
        {
            noDeal = true;
            identifiedAsFake = true;
            return;
        }

        if (EvaluateCounterOffer())
        {
            deal = true;
            // On acceptance, the customer's recorded offer becomes the player's price.
            customerOffer = new SafeLong(counterOffer);
            return;
        }

        lastCall = CheckLastCall();

        // True when the player's offer falls on the customer's bad side of the threshold, e.g. a
        // seller with threshold 750 offered 700.
        wtfAreUKiddingMe = !IsThisOfferBetterForCustomer(customer.Type, thresholdPrice, playerOffer);

        if (CheckNoDeal())
        {
            noDeal = true;
            return;
        }

        customerOffer = new SafeLong(CalculateNewOffer());

        // If the player's counter already meets the customer's new price, the deal closes with
        // CustomerOffer holding the customer's new price.
        if (IsThisOfferBetterForCustomer(customer.Type, customerOffer.Value, counterOffer))
        {
            deal = true;
            return;
        }
    }

    /// <summary>
    /// The chance is 0.5, plus 0.2 when impatient and 0.2 when the player has no estimate, so at
    /// most 0.9.
    /// </summary>
    private static bool CheckIfCustomerStartsWithOffer(bool customerIsImpatient, bool playerHasEstimatedPrice)
    {
        float probability = ASK_OFFER_PROBABILITY;

        if (customerIsImpatient)
        {
            probability += ASK_OFFER_IMPATIENT_PROBABILITY_MODIFIER;
        }

        if (!playerHasEstimatedPrice)
        {
            probability += ASK_OFFER_NO_ESTIMATE_MODIFIER;
        }

        return Utils.ProbabilityCheck(probability);
    }

    /// <summary>
    /// Accepts outright when the offer meets the customer's current price; otherwise the chance
    /// scales linearly between the threshold and EstimatedPrice. Seller example: estimate 1000,
    /// threshold 750 and an offer of 900 give 150 / 250 = 0.6. Buyer example: estimate 1000,
    /// threshold 1250 and an offer of 1100 give -150 / -250 = 0.6.
    /// </summary>
    private bool EvaluateCounterOffer()
    {
        if (IsThisOfferBetterForCustomer(customer.Type, customerOffer.Value, playerOffer))
        {
            return true;
        }

        return Utils.ProbabilityCheck((float)(playerOffer - thresholdPrice) / (customer.EstimatedPrice - thresholdPrice));
    }

    private float CalculateMaximumPriceVariationPercentage()
    {
        return BASE_DISCOUNT_PERCENTAGE + PlayerSkillMethods.GetPriceVariationPercentageModifier(playerCharisma);
    }

    /// <summary>
    /// Sellers and pawners go down to EstimatedPrice × (1 - variation), and buyers go up to
    /// EstimatedPrice × (1 + variation). Example: an estimate of 1000 with a variation of 0.25
    /// gives 750 for a seller and 1250 for a buyer.
    /// </summary>
    private long CalculateThresholdPrice()
    {
        float maximumPriceVariationPercentage = CalculateMaximumPriceVariationPercentage();

        float priceModifier;
        switch (customer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                priceModifier = 1f - maximumPriceVariationPercentage;
                break;
            case CustomerType.BUYER:
                priceModifier = 1f + maximumPriceVariationPercentage;
                break;
            default:
                Debug.LogError("Trade - CalculateThresholdPrice - does not know how to work for customerType " + customer.Type);
                priceModifier = 1f;
                break;
        }

        return System.Convert.ToInt64(Mathf.Round(customer.EstimatedPrice * priceModifier));
    }

    /// <summary>
    /// Gap between the two current offers, positive while the player still sits on the customer's
    /// unfavourable side.
    /// </summary>
    private long CalculateDeltaOffer()
    {
        switch (customer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return customerOffer.Value - playerOffer;
            case CustomerType.BUYER:
                return playerOffer - customerOffer.Value;
            default:
                Debug.LogError("CalculateDeltaOffer does not know how to work for customerType " + customer.Type);
                return 0L;
        }
    }

    /// <summary>
    /// A patient customer never makes a last call on the first offer. Otherwise the chance is 0.2
    /// if impatient, plus offerCount × (0.3 - charisma modifier); e.g. a patient customer on the
    /// second offer with a modifier of 0 gets 0.6.
    /// </summary>
    private bool CheckLastCall()
    {
        if (!customer.Impatient && offerCount <= 1)
        {
            return false;
        }

        return Utils.ProbabilityCheck((customer.Impatient ? LAST_CALL_IMPATIENT_PROBABILITY : 0f) + (offerCount * (LAST_CALL_INCREMENTAL_PROBABILITY - PlayerSkillMethods.GetLastCallProbabilityModifier(playerCharisma))));
    }

    /// <summary>
    /// No deal can happen only on a last call. Then a fixed 10% roll can end the trade; otherwise
    /// it ends only if the player's offer is beyond the threshold.
    /// </summary>
    private bool CheckNoDeal()
    {
        if (!lastCall)
        {
            return false;
        }

        if (Utils.ProbabilityCheck(NO_DEAL_FUCK_OFF_PROBABILITY))
        {
            return true;
        }

        return wtfAreUKiddingMe;
    }

    private long CalculateNewOffer()
    {
        long newOffer;

        if (wtfAreUKiddingMe)
        {
            // After an offer beyond the threshold, the customer still concedes 5% minus 1% per
            // greed point from its current offer: with greed 2, a seller's 1000 becomes 970 and a
            // buyer's 1000 becomes 1030.
            float greedModifier = customer.Greed * BAD_COUNTER_OFFER_GREED_MODIFIER;
            float percentageModifier = BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE + greedModifier;

            int distanceModifier;
            switch (customer.Type)
            {
                case CustomerType.SELLER:
                case CustomerType.PAWNER:
                    distanceModifier = -1; // This are decreased from the Customer.EstimatedPrice
                    break;
                case CustomerType.BUYER:
                    distanceModifier = +1; // This are increased from the Customer.EstimatedPrice
                    break;
                default:
                    Debug.LogError("Trade - CalculateNewOffer does not know how to apply percentageModifier for customerType " + customer.Type);
                    distanceModifier = 0;
                    break;
            }

            newOffer = System.Convert.ToInt64(Mathf.Round(customerOffer.Value * (1f + (distanceModifier * percentageModifier))));
        }
        else
        {
            float randomPercentageModifier = 0.01f * Random.Range(0, 16);
            float skillPercentageModifier = PlayerSkillMethods.GetCounterOfferModifier(playerCharisma);
            float greedModifier = customer.Greed * COUNTER_OFFER_GREED_MODIFIER;

            // Concedes part of half the gap: 0.6 minus a random 0 to 0.15, plus the charisma
            // modifier, minus 0.1 per greed point. Example: seller offer 1000, player 800, half
            // the gap is 100. A random 0.05 and greed 2 give 0.35, so the seller drops by 35 to
            // 965 before rounding.
            long distanceFromOffer = System.Convert.ToInt64(Mathf.Round(System.Convert.ToInt64(Mathf.Round(CalculateDeltaOffer() * 0.5f)) * (COUNTER_OFFER_BASE_MODIFIER - randomPercentageModifier + skillPercentageModifier + greedModifier)));
            switch (customer.Type)
            {
                case CustomerType.SELLER:
                case CustomerType.PAWNER:
                    distanceFromOffer = -1 * distanceFromOffer;
                    break;
                case CustomerType.BUYER:
                    // Nothing to do here: distanceFromOffer is already going to be increase the Customer.EstimatedPrice
                    break;
                default:
                    Debug.LogError("Trade - CalculateNewOffer does not know how to apply distanceFromOffer for customerType " + customer.Type);
                    break;
            }
            newOffer = customerOffer.Value + distanceFromOffer;
        }

        // Sellers and pawners round with the flag true and buyers with it false.
        newOffer = RoundCustomerOffer(customer.Type, newOffer);

        // A new price that is not strictly better for the player is replaced by the current offer,
        // so offers only ever move toward the player.
        if (IsThisOfferBetterForCustomer(customer.Type, customerOffer.Value, newOffer))
        {
            newOffer = customerOffer.Value; // If the calculated counter-offer is worse than the original offer, the original offer stays
        }

        return newOffer;
    }

    /// <summary>
    /// The chance is 0.8 + 0.1 × competence, minus the charisma modifier, minus 0.1 when the item
    /// was estimated by an expert; competence -3 gives 0.5 and competence 3 gives 1.1 before the
    /// subtractions.
    /// </summary>
    private bool CheckIdentifiedAsFake()
    {
        float probability = IDENTIFY_FAKE_NPC_PROBABILITY + (customer.Competence * IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER);

        bool identificationHintModifierActive = customer.Type == CustomerType.BUYER && customer.InventoryItem.EstimatedByExpert;

        return Utils.ProbabilityCheck(probability - PlayerSkillMethods.GetFakeDiscoveryProbabilityModifier(playerCharisma) - (identificationHintModifierActive ? IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER : 0f));
    }

    /// <summary>
    /// Takes 60% of the price, e.g. 1000 becomes 600 before increment rounding.
    /// </summary>
    public static long GetFakeDiscountedPrice(long originalPrice)
    {
        return Utils.GetPriceRoundedByIncrement(System.Convert.ToInt64(Mathf.Round(originalPrice * IDENTIFY_FAKE_DISCOUNT)), true);
    }

    /// <summary>
    /// Sellers and pawners prefer higher received prices and buyers prefer lower ones; equality
    /// counts as better for both. Unknown types are logged and return false.
    /// </summary>
    private static bool IsThisOfferBetterForCustomer(CustomerType customerType, long customerCheckingPrice, long receivedOffer)
    {
        switch (customerType)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                if (receivedOffer >= customerCheckingPrice)
                {
                    return true;
                }
                break;
            case CustomerType.BUYER:
                if (receivedOffer <= customerCheckingPrice)
                {
                    return true;
                }
                break;
            default:
                Debug.LogError("Trade - IsThisOfferBetterForCustomer does not know what to do for customerType " + customerType);
                return false;
        }

        return false;
    }

    private static long RoundCustomerOffer(CustomerType customerType, long offer)
    {
        switch (customerType)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return Utils.GetPriceRoundedByIncrement(offer, true);
            case CustomerType.BUYER:
                return Utils.GetPriceRoundedByIncrement(offer, false);
            default:
                Debug.LogError("Trade - RoundCustomerOffer does not know what to do for customerType " + customerType);
                return Utils.GetPriceRoundedByIncrement(offer, true);
        }
    }

    public override string ToString()
    {
        return string.Format("[Trade: Customer={0}, Deal={1}, NoDeal={2}, IdentifiedAsFake={3}, LastCall={4}, WtfAreUKiddingMe={5}, CustomerOffer={6}, PlayerOffer={7}, OfferCount={8}, PlayerCharisma={9}, ThresholdPrice={10}]", customer.ToString(), deal, noDeal, identifiedAsFake, lastCall, wtfAreUKiddingMe, customerOffer, playerOffer, offerCount, playerCharisma, thresholdPrice);
    }
}
