/*
 * Builds the customers who visit the shop and sets how much each one expects to pay or receive.
 * GenerateNewCustomer rolls the traits, one of the item-assignment methods then gives the customer
 * an item, and AssignEstimatedPriceOnCustomer turns the item's final price, greed, competence,
 * collector trait, customer type and encounter modifier into the customer's price. Skill values
 * run from -3 to 3, and the competence tables throw for anything outside that range. The auction
 * helpers reuse the same path with a forced customer type. A separate method sizes the customer
 * queue from the inventory's rarity and several modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CustomerGeneratorService
{
    /// <summary>
    /// Added, together with the difficulty modifier, to the multiplier applied to a collector's
    /// drawn price.
    /// </summary>
    private const float COLLECTOR_MODIFIER = 0.1f;

    /// <summary>
    /// Cap on the buyer chance taken from the shop's sellable ratio, so at least 10% of customers
    /// reach the pawner/seller roll.
    /// </summary>
    private const float MAXIMUM_BUYER_PROBABILITY = 0.9f;
    /// <summary>
    /// Chance, applied only after the buyer roll fails, that the customer pawns instead of sells.
    /// </summary>
    private const float PAWNER_PROBABILITY = 0.1f;

    private const float ESTIMATED_PRICE_GREED_MODIFIER = 0.1f;

    /// <summary>
    /// Inclusive bounds shared by greed and competence; the deviation and confidence tables have
    /// one case for each of the seven values.
    /// </summary>
    private const int MAXIMUM_NPC_SKILL_VALUE = 3;
    private const int MINIMUM_NPC_SKILL_VALUE = -3;

    /// <summary>
    /// Impatience chance at the lowest fame level; each further fame step adds
    /// IMPATIENT_LEVEL_MODIFIER.
    /// </summary>
    private const float IMPATIENT_BASE_PROBABILITY = 0.15f;
    private const float IMPATIENT_LEVEL_MODIFIER = 0.07f;

    private const int NUMBER_OF_BUYER_CUSTOMERS_TO_GENERATE = 3;

    /// <summary>
    /// Starting fraction of the maximum queue, before the rarity, luck, advertiser and encounter
    /// modifiers are added.
    /// </summary>
    private const float BASE_QUEUE_PERCENTAGE = 0.5f;
    /// <summary>
    /// Cap on the rarity bonus summed over the whole inventory.
    /// </summary>
    private const float MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY = 0.4f;

    /// <summary>
    /// Negative for sellers and pawners and flipped to positive for buyers, so in both cases the
    /// customer's price moves in the player's favour.
    /// </summary>
    private const float CUSTOMER_PRICE_MODIFIER_TO_INCREASE_PLAYER_GAIN = -0.1f;
    private const float PAWNER_PRICE_MODIFIER = -0.4f;


    /// <summary>
    /// Rolls a full customer except for its item and price. The type is drawn from the shop's
    /// sellable-item ratio unless forcedCustomerType is given. The bouncer modifier applies only
    /// when shop is not null. Auction customers get no body, dress, face, hair or skin, because the
    /// visual details are skipped when isAuction is true.
    /// </summary>
    public static Customer GenerateNewCustomer(FameLevel fameLevel, Shop shop, int playerInsight, bool isAuction, CustomerType? forcedCustomerType = null)
    {
        Customer newCustomer = new Customer();

        newCustomer.Generality = DatabaseManager.Instance.DataService.GetRandomGenerality();
        
        if (!forcedCustomerType.HasValue)
        {
            newCustomer.Type = GenerateCustomerType(shop.GetRatioOfSellableItems());
        }
        else
        {
            newCustomer.Type = forcedCustomerType.Value;
        }
        newCustomer.Greed = GenerateGreedScore(fameLevel);
        newCustomer.Competence = GenerateCompetenceScore();
        
        float impatientModifierByBouncer = 0f;
        if (shop != null)
        {
            impatientModifierByBouncer = shop.GetImpatientModifierByBouncer();
        }
        newCustomer.Impatient = GenerateImpatientTrait(fameLevel, impatientModifierByBouncer);
        newCustomer.Collector = GenerateCollectorTrait();
        newCustomer.VisibleSkillList = CustomerSkillMethods.GetVisibleCustomerSkillsByInsight(playerInsight);

        if (!isAuction)
        {
            AssignVisualDetails(newCustomer);
        }

        return newCustomer;
    }

    /// <summary>
    /// Picks one of the shop's sellable items for a buyer and prices it. A non-buyer, or an empty
    /// sellable list, is logged and returned early, so the customer gets no new item and no new
    /// estimated price.
    /// </summary>
    public static void AssignNewItemForBuyerCustomer(Customer customer, DifficultyLevel difficultyLevel, Shop shop, float activeEncounterEffectItemPriceModifier)
    {
        if (customer.Type != CustomerType.BUYER)
        {
            Debug.LogError("GenerateNewItemForBuyerCustomer called for a " + customer.Type + " customer!");
            return;
        }

        InventoryItem newItem = shop.GetRandomSellableItem(true);
        if (newItem == null)
        {
            Debug.LogError("GenerateNewItemForBuyerCustomer for an empty sellableItemList");
            return;
        }
        customer.InventoryItem = newItem;

        AssignEstimatedPriceOnCustomer(customer, difficultyLevel, activeEncounterEffectItemPriceModifier);
    }

    /// <summary>
    /// Gives a seller or pawner either a freshly generated item, built from the fame level and the
    /// encounter's fake modifier, or forcedItem. When forcedItem is passed, the fake modifier plays
    /// no part.
    /// </summary>
    public static void AssignNewItemForSellerAndPawnerCustomer(Customer customer, FameLevel fameLevel, DifficultyLevel difficultyLevel, int playerCompetence, int playerInsight, bool isAuction, float activeEncounterEffectItemPriceModifier, float activeEncounterEffectFakeModifier, Item forcedItem = null)
    {
        if (customer.Type != CustomerType.SELLER && customer.Type != CustomerType.PAWNER)
        {
            Debug.LogError("GenerateNewItemForSellerCustomer called for a " + customer.Type + " customer!");
            return;
        }

        if (forcedItem == null)
            customer.InventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewItem(fameLevel, activeEncounterEffectFakeModifier));
        else
            customer.InventoryItem = new InventoryItem(forcedItem);

        // The player's estimate and fake check run before the customer's price is set, but the
        // price itself reads only Item.FinalPrice.
        customer.InventoryItem.Estimate(playerCompetence, isAuction);
        customer.InventoryItem.CheckFake(playerInsight);

        AssignEstimatedPriceOnCustomer(customer, difficultyLevel, activeEncounterEffectItemPriceModifier);
    }

    /// <summary>
    /// A missing customer, item wrapper or item is logged, and EstimatedPrice is left as it was.
    /// </summary>
    public static void AssignEstimatedPriceOnCustomer(Customer customer, DifficultyLevel difficultyLevel, float activeEncounterEffectItemPriceModifier)
    {
        if(customer == null || !customer.HasInventoryItem || customer.InventoryItem.Item == null)
        {
            Debug.LogError("AssignEstimatedPriceOnCustomer cannot work without Customer, InventoryItem and Item!");
            return;
        }

        customer.EstimatedPrice = CalculateEstimatedPrice(customer.Type, difficultyLevel, customer.InventoryItem.Item.FinalPrice, customer.Greed, customer.Competence, customer.Collector, activeEncounterEffectItemPriceModifier);
    }

    private static void AssignVisualDetails(Customer customer)
    {
        // The dress is chosen for the selected body, so BodyId must be set before DressId.
        customer.BodyId = AssetBundleManager.GetRandomCustomerBodyId(customer.Generality.Gender);
        customer.DressId = AssetBundleManager.GetRandomCustomerDressId(customer.Generality.Gender, customer.BodyId);
        customer.FaceId = AssetBundleManager.GetRandomCustomerFaceId(customer.Generality.Gender);
        customer.HairId = AssetBundleManager.GetRandomCustomerHairId(customer.Generality.Gender);
        customer.SkinColor = SkinColorMethods.GetRandomSkinColor();
    }

    private static int GenerateCompetenceScore()
    {
        // Unity's integer Random.Range excludes its upper bound, hence the +1: results run from -3
        // to 3 inclusive.
        return Random.Range(MINIMUM_NPC_SKILL_VALUE, MAXIMUM_NPC_SKILL_VALUE + 1);
    }

    /// <summary>
    /// Builds a seven-slot roulette, one weight per greed value from -3 to 3, by sliding a window
    /// over a bell-shaped weight table; higher fame moves the window left, which puts the heavy
    /// weights on higher greed. For (int)fameLevel 1, skipNumber is 8 and the window covers indices
    /// 8-14 (weights 6,5,4,3,2,1,1), so -3 is the likeliest. For 5 it covers indices 4-10 (weights
    /// 4,5,6,7,6,5,4), centred on 0. Indices stay inside the 15 entries only for (int)fameLevel 1
    /// to 9.
    /// </summary>
    private static int GenerateGreedScore(FameLevel fameLevel)
    {
        int[] greedWeights = new int[] { 1, 1, 2, 3, 4, 5, 6, 7, 6, 5, 4, 3, 2, 1, 1 };
        int skipNumber = 8 - ((int)fameLevel - 1);

        List<float> roulette = new List<float>();
        for (int greed = MINIMUM_NPC_SKILL_VALUE; greed <= MAXIMUM_NPC_SKILL_VALUE; ++greed)
        {
            int weight = greedWeights[skipNumber + greed + Mathf.Abs(MINIMUM_NPC_SKILL_VALUE)];
            roulette.Add(weight);
        }

        // The chosen roulette position is offset by -3, so position 0 maps back to greed -3.
        return MINIMUM_NPC_SKILL_VALUE + RandomFromDistribution.RandomChoiceFollowingDistribution(roulette);
    }

    private static bool GenerateImpatientTrait(FameLevel fameLevel, float bouncerModifier)
    {
        // Example: at (int)fameLevel 3 with no bouncer the chance is 0.15 + 2 × 0.07 = 0.29; the
        // bouncer modifier is added unchanged.
        return Utils.ProbabilityCheck(IMPATIENT_BASE_PROBABILITY + (((int)fameLevel - 1) * IMPATIENT_LEVEL_MODIFIER) + bouncerModifier);
    }

    private static bool GenerateCollectorTrait()
    {
        return Utils.CoinToss();
    }

    /// <summary>
    /// Rolls for buyer first, then pawner, then seller. Example: a ratio of 0.5 shifted by +0.1
    /// gives a 0.6 buyer chance. If that roll fails, a 10% pawner roll follows, so overall the
    /// customer is a pawner 4% of the time and a seller 36% of the time.
    /// </summary>
    private static CustomerType GenerateCustomerType(float ratioOfSellableItemsInInventory)
    {
        // A zero ratio is not shifted, so a shop with no sellable items keeps a buyer probability
        // of 0.
        if (ratioOfSellableItemsInInventory != 0)
        {
            // +- 20% of ratioOfSellableItemsInInventory will be used when generating the probability to increase or decrease the chance of a Buyer appearing 
            float randomDelta = 0.05f * Random.Range(-4, 5);
            // Random.Range(-4, 5) yields -4 to 4, so the shift is an absolute -0.20 to +0.20 in
            // 0.05 steps and can push the ratio below 0 or above 1. The Mathf.Min below holds the
            // top at 0.9.
            ratioOfSellableItemsInInventory += randomDelta;
        }

        if (Utils.ProbabilityCheck(Mathf.Min(ratioOfSellableItemsInInventory, MAXIMUM_BUYER_PROBABILITY)))
        {
            return CustomerType.BUYER;
        }

        if (Utils.ProbabilityCheck(PAWNER_PROBABILITY))
        {
            return CustomerType.PAWNER;
        }

        return CustomerType.SELLER;
    }

    /// <summary>
    /// Worked example for a seller with FinalPrice 1000, competence 0 and greed 2. The greed
    /// modifier is 0.2, which gives a band of 1050 to 1350. A normal draw at the 98% level might
    /// return 1200. A non-collector then gets -0.1 for difficulty, giving 1080, before the
    /// encounter modifier and the final rounding. A buyer with the same traits gets greed -0.2 and
    /// difficulty +0.1, and a band of 650 to 950.
    /// </summary>
    public static long CalculateEstimatedPrice(CustomerType customerType, DifficultyLevel difficultyLevel, long itemFinalPrice, int greed, int competence, bool collector, float activeEncounterEffectItemPriceModifier)
    {
        if(customerType == CustomerType.PAWNER)
        {
            // Pawners price against 60% of the item's value, rounded to the price increment before
            // any other step.
            itemFinalPrice = Utils.GetPriceRoundedByIncrement(System.Convert.ToInt64(Mathf.Round(itemFinalPrice * 0.6f)), true);
        }

        float greedModifier = CalculateGreedPriceModifier(customerType, greed);

        long minPrice = System.Convert.ToInt64(Mathf.Round(itemFinalPrice * (GetCustomerEstimatedPriceMinDeviation(competence) + greedModifier)));
        long maxPrice = System.Convert.ToInt64(Mathf.Round(itemFinalPrice * (GetCustomerEstimatedPriceMaxDeviation(competence) + greedModifier)));
        // Higher competence both narrows the min-max band and raises the confidence level passed
        // to the normal draw.
        RandomFromDistribution.ConfidenceLevel_e confidenceLevel = GetConfidenceLevelFromCompetence(competence);

        long estimatedPrice = System.Convert.ToInt64(Mathf.Round(RandomFromDistribution.RandomRangeNormalDistribution(minPrice, maxPrice, confidenceLevel)));

        float difficultyModifier = CalculateDifficultyPriceModifier(customerType, difficultyLevel);
        float collectorModifier = CalculateCollectorPriceModifier(collector);
        // The collector and difficulty modifiers are summed and applied in one step; a seller who
        // is a collector gets +0.1 - 0.1 = 0, so the price does not change.
        estimatedPrice += System.Convert.ToInt64(Mathf.Round(estimatedPrice * (collectorModifier + difficultyModifier)));
        
        // The encounter modifier compounds on the already adjusted price; for example, 0.2 on 1080
        // adds 216.
        if (activeEncounterEffectItemPriceModifier != 0)
        {
            estimatedPrice += System.Convert.ToInt64(Mathf.Round(estimatedPrice * activeEncounterEffectItemPriceModifier));
        }
        
        return Utils.GetPriceRoundedByIncrement(estimatedPrice, true);
    }

    /// <summary>
    /// Greedy sellers and pawners ask more and greedy buyers offer less: greed 2 gives +0.2 for a
    /// seller and -0.2 for a buyer. Other types are logged and keep the unflipped value.
    /// </summary>
    private static float CalculateGreedPriceModifier(CustomerType customerType, int greed)
    {
        float greedModifier = greed * ESTIMATED_PRICE_GREED_MODIFIER;

        switch (customerType)
        {
            case CustomerType.BUYER:
                //The inverse
                greedModifier *= -1;
                break;
            case CustomerType.SELLER:
                //Do nothing
                break;
            case CustomerType.PAWNER:
                //Do nothing
                break;
            default:
                Debug.LogError("CalculateGreedPriceModifier does not know how to apply priceModifier for customerType " + customerType);
                break;
        }

        return greedModifier;
    }

    /// <summary>
    /// Returns -0.1 for sellers and pawners and +0.1 for buyers; other types are logged and get
    /// -0.1.
    /// </summary>
    private static float CalculateDifficultyPriceModifier(CustomerType customerType, DifficultyLevel difficultyLevel)
    {
        float difficultyModifier = CUSTOMER_PRICE_MODIFIER_TO_INCREASE_PLAYER_GAIN;

        switch (customerType)
        {
            case CustomerType.BUYER:
                //The inverse =)
                difficultyModifier *= -1;
                break;
            case CustomerType.SELLER:
                //Do nothing
                break;
            case CustomerType.PAWNER:
                //Do nothing
                break;
            default:
                Debug.LogError("CalculateDifficultyPriceModifier does not know how to calculate priceModifier for customerType " + customerType + " and difficulty " + difficultyLevel);
                break;
        }

        return difficultyModifier;
    }

    private static float CalculateCollectorPriceModifier(bool collector)
    {
        if (!collector)
        {
            return 0f;
        }

        return COLLECTOR_MODIFIER;
    }

    /// <summary>
    /// Lower edge of the customer's price band, as a fraction of the item price. Together with the
    /// max table, the band narrows from 0.75-1.25 at competence -3 to 0.98-1.02 at competence 3.
    /// Values outside -3 to 3 throw.
    /// </summary>
    private static float GetCustomerEstimatedPriceMinDeviation(int competence)
    {
        switch (competence)
        {
            case MINIMUM_NPC_SKILL_VALUE:
                return 0.75f;
            case -2:
                return 0.78f;
            case -1:
                return 0.81f;
            case 0:
                return 0.85f;
            case +1:
                return 0.89f;
            case +2:
                return 0.93f;
            case MAXIMUM_NPC_SKILL_VALUE:
                return 0.98f;
            default:
                throw new System.NotSupportedException("Unknown min deviation for Customer competence " + competence);
        }
    }

    private static float GetCustomerEstimatedPriceMaxDeviation(int competence)
    {
        switch (competence)
        {
            case MINIMUM_NPC_SKILL_VALUE:
                return 1.25f;
            case -2:
                return 1.22f;
            case -1:
                return 1.19f;
            case 0:
                return 1.15f;
            case +1:
                return 1.11f;
            case +2:
                return 1.07f;
            case MAXIMUM_NPC_SKILL_VALUE:
                return 1.02f;
            default:
                throw new System.NotSupportedException("Unknown max deviation for Customer competence " + competence);
        }
    }

    /// <summary>
    /// More competent customers get a higher confidence level for the normal draw, from _80 at -3
    /// up to _999 at 3; other values throw.
    /// </summary>
    private static RandomFromDistribution.ConfidenceLevel_e GetConfidenceLevelFromCompetence(int competence)
    {
        switch (competence)
        {
            case MINIMUM_NPC_SKILL_VALUE:
                return RandomFromDistribution.ConfidenceLevel_e._80;
            case -2:
                return RandomFromDistribution.ConfidenceLevel_e._90;
            case -1:
                return RandomFromDistribution.ConfidenceLevel_e._95;
            case 0:
                return RandomFromDistribution.ConfidenceLevel_e._98;
            case +1:
                return RandomFromDistribution.ConfidenceLevel_e._99;
            case +2:
                return RandomFromDistribution.ConfidenceLevel_e._998;
            case MAXIMUM_NPC_SKILL_VALUE:
                return RandomFromDistribution.ConfidenceLevel_e._999;
            default:
                throw new System.NotSupportedException("Unknown confidence level for competence " + competence);
        }
    }

    /// <summary>
    /// The lower bound starts at 1, and the upper bound is the queue cap scaled by the summed
    /// modifiers and rounded up. Example: maxQueueSize 10 with a total of 0.8 gives a range of 1 to
    /// 8. An encounter modifier of -0.5 would then cut 8 to 4.
    /// </summary>
    public static int GenerateCustomersQueueLength(int maxQueueSize, List<InventoryItem> inventoryList, int luck, float advertiserModifier, float activeEncounterEffectQueueModifier)
    {
        float queueModifier = BASE_QUEUE_PERCENTAGE;
        queueModifier += GetCustomerBonusByRarity(inventoryList);
        queueModifier += PlayerSkillMethods.GetCustomerBonusByLuck(luck);
        queueModifier += advertiserModifier;

        int inclusiveMinimumCustomers = 1;
        int inclusiveMaximumCustomers = Mathf.CeilToInt(maxQueueSize * queueModifier);

        if (activeEncounterEffectQueueModifier != 0)
        {
            inclusiveMaximumCustomers += Mathf.RoundToInt(inclusiveMaximumCustomers * activeEncounterEffectQueueModifier);
        }

        // An upper bound below 1 is raised to 1, which makes the result exactly 1.
        if (inclusiveMaximumCustomers < 1)
        {
            inclusiveMaximumCustomers = 1;
        }
        else if (inclusiveMaximumCustomers > maxQueueSize)
        {
            // Overflow past the cap raises the minimum instead, so strong modifiers still fill the
            // queue. Example: 13 on a cap of 10 gives a delta of 3 and a range of 4 to 10. The
            // minimum is never allowed past the cap.
            int delta = inclusiveMaximumCustomers - maxQueueSize;
            inclusiveMaximumCustomers = maxQueueSize;
            inclusiveMinimumCustomers += delta;
            if (inclusiveMinimumCustomers > inclusiveMaximumCustomers)
            {
                inclusiveMinimumCustomers = inclusiveMaximumCustomers;
            }
        }

        // The +1 is needed because Unity's integer Random.Range excludes its upper bound.
        return Random.Range(inclusiveMinimumCustomers, inclusiveMaximumCustomers + 1);
    }

    /// <summary>
    /// Adds a per-item bonus, from 0 for common and uncommon up to 0.2 for mythic. It returns 0.4
    /// as soon as the running sum reaches it, so later items are not examined. An unknown rarity
    /// throws, and an empty list gives 0.
    /// </summary>
    private static float GetCustomerBonusByRarity(List<InventoryItem> inventoryList)
    {
        float bonus = 0f;

        foreach (InventoryItem inventoryItem in inventoryList)
        {
            switch (inventoryItem.Item.FinalRarity)
            {
                case Rarity.COMMON:
                case Rarity.UNCOMMON:
                    // Do nothing
                    break;
                case Rarity.RARE:
                    bonus += 0.05f;
                    break;
                case Rarity.EPIC:
                    bonus += 0.1f;
                    break;
                case Rarity.LEGENDARY:
                    bonus += 0.15f;
                    break;
                case Rarity.MYTHIC:
                    bonus += 0.2f;
                    break;
                default:
                    throw new UnityException("Customer bonus unknown for rarity " + inventoryItem.Item.FinalRarity);
            }

            if (bonus >= MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY)
            {
                return MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY;
            }
        }

        return bonus;
    }

    /// <summary>
    /// Encounter customers carry only their encounter: no traits, item or price are rolled.
    /// </summary>
    public static Customer GenerateNewEncounterCustomer(Encounter encounter)
    {
        return new Customer() { Type = CustomerType.ENCOUNTER, Encounter = encounter };
    }

    /// <summary>
    /// Creates one seller per auction, each holding an auction-specific item. Player insight and
    /// the fake modifier are both passed as 0, and each item is estimated with isAuction true.
    /// </summary>
    public static List<Customer> GenerateAuctionSellerCustomers(int auctionsNumber, AuctionType auctionType, FameLevel fameLevel, DifficultyLevel difficultyLevel, Shop shop, int playerCompetence, float activeEncounterEffectItemPriceModifier)
    {
        List<Customer> customersList = new List<Customer>();

        for (int i = 0; i < auctionsNumber; ++i)
        {
            Item item = ItemGeneratorService.GenerateNewAuctionItem(fameLevel, auctionType);
            Customer newCustomer = CustomerGeneratorService.GenerateNewCustomer(fameLevel, shop, 0, true, CustomerType.SELLER);
            CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(newCustomer, fameLevel, difficultyLevel, playerCompetence, 0, true, activeEncounterEffectItemPriceModifier, 0f, item);
            customersList.Add(newCustomer);
        }

        return customersList;
    }

    /// <summary>
    /// Rolls three buyers who all share the same InventoryItem instance, prices each of them, and
    /// returns the one offering the most.
    /// </summary>
    public static Customer GenerateAuctionBuyerCustomer(InventoryItem inventoryItem, FameLevel fameLevel, DifficultyLevel difficultyLevel, Shop shop, float activeEncounterEffectItemPriceModifier)
    {
        List<Customer> customersList = new List<Customer>();

        for (int i = 0; i < NUMBER_OF_BUYER_CUSTOMERS_TO_GENERATE; ++i)
        {
            Customer newCustomer = CustomerGeneratorService.GenerateNewCustomer(fameLevel, shop, 0, true, CustomerType.BUYER);
            newCustomer.InventoryItem = inventoryItem;
            CustomerGeneratorService.AssignEstimatedPriceOnCustomer(newCustomer, difficultyLevel, activeEncounterEffectItemPriceModifier);
            customersList.Add(newCustomer);
        }

        return GetBestAuctionSellCustomer(customersList);
    }

    /// <summary>
    /// Picks the highest EstimatedPrice. On a tie the earliest customer stays, because the
    /// comparison is strict. An empty list returns null.
    /// </summary>
    private static Customer GetBestAuctionSellCustomer(List<Customer> customersList)
    {
        Customer bestAuctionSellCustomer = null;

        foreach (Customer customer in customersList)
        {
            if (bestAuctionSellCustomer == null || customer.EstimatedPrice > bestAuctionSellCustomer.EstimatedPrice)
            {
                bestAuctionSellCustomer = customer;
            }
        }

        return bestAuctionSellCustomer;
    }
}
