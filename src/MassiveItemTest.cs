/*
 * When go is ticked in the Inspector, Start runs a batch at scene start. For each FameLevel it
 * generates numberOfIterations items and makes a seller customer for each, with an estimated
 * price. It tallies fake items, year bands, rarities, price ranges, special features, price
 * extremes and base item ids. Each level logs two reports: one with labels, and one with only the
 * values, one per line in a fixed order. The total elapsed time is logged last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveItemTest : MonoBehaviour
{
    /// <summary>
    /// Off by default, so adding the component does nothing until it is ticked.
    /// </summary>
    public bool                     go;
    /// <summary>
    /// Items per FameLevel. It is also the denominator of every percentage in the reports, and it
    /// matches itemCount once the loop ends.
    /// </summary>
    public int                      numberOfIterations = 1000;

    private void Start()
    {
        if (!go)
        {
            return;
        }

        // Environment.TickCount is in milliseconds, so the last log shows the run time for all
        // levels in ms.
        int startingTime = System.Environment.TickCount;
        // Enum.GetValues lists every defined FameLevel, so each level gets its own counters and
        // report.
        foreach (FameLevel progressionLevel in System.Enum.GetValues(typeof(FameLevel)))
        {
            int             itemCount = 0,
                            counterfeitItemCount = 0,
                            modernItemCount = 0,
                            oldItemCount = 0,
                            renaissanceItemCount = 0,
                            medievalItemCount = 0,
                            ancientItemCount = 0;
            // Every rarity key is seeded with zero so the increments below never hit a missing
            // key. Rarities that never appear still show up in the report.
            Dictionary<Rarity, int> itemSameRaritiesDict = new Dictionary<Rarity, int>();
            Dictionary<Rarity, long> itemSameRaritiesAverageDict = new Dictionary<Rarity, long>();
            foreach (Rarity rarity in System.Enum.GetValues(typeof(Rarity)))
            {
                itemSameRaritiesDict[rarity] = 0;
                itemSameRaritiesAverageDict[rarity] = 0;
            }
            // Seeded the same way, so every price range is reported even with a count of zero.
            Dictionary<PriceRange, int> itemPriceRangeDict = new Dictionary<PriceRange, int>();
            foreach (PriceRange priceRange in System.Enum.GetValues(typeof(PriceRange)))
            {
                itemPriceRangeDict[priceRange] = 0;
            }
            // Zero acts as "not set yet" for the minimum, so the first item always replaces it.
            // The maximum can start at zero because any positive price exceeds it.
            long            itemMinimumPrice = 0;
            string          itemMinimumPriceDescription = "";
            long            itemMaximumPrice = 0;
            string          itemMaximumPriceDescription = "";
            long            itemAveragePrice = 0;
            // Keys 0, 1 and 2 count items with neither, one, or both of personality and context.
            Dictionary<int, int> itemSpecialFeaturesDict = new Dictionary<int, int>() { { 0, 0 }, { 1, 0 }, { 2, 0 } };
            // Not seeded: a base item id gets an entry the first time it is generated.
            Dictionary<int, int> baseItemIdOccurenciesDict = new Dictionary<int, int>();
            long            customerMinimumEstimatedPrice = 0;
            long            customerMaximumEstimatedPrice = 0;
            long            customerAverageEstimatedPrice = 0;
            while (itemCount < numberOfIterations)
            {
                Item item = ItemGeneratorService.GenerateNewItem(progressionLevel);
                // A null item aborts the whole run with an exception instead of skewing the
                // counts.
                if (item == null)
                {
                    throw new UnityException("Porcoddue test con un item null!");
                }

                itemCount++;
                if (item.Fake)
                {
                    counterfeitItemCount++;
                }
                // The year bands are the thresholds in TestUtils; each lower bound is inclusive, so
                // OLD_ITEM_THRESHOLD counts as old and a year below MEDIEVAL_ITEM_THRESHOLD as ancient.
                if (item.ProductionYear >= TestUtils.MODERN_ITEM_THRESHOLD)
                {
                    modernItemCount++;
                } else if (item.ProductionYear >= TestUtils.OLD_ITEM_THRESHOLD)
                {
                    oldItemCount++;
                }
                else if (item.ProductionYear >= TestUtils.RENAISSANCE_ITEM_THRESHOLD)
                {
                    renaissanceItemCount++;
                }
                else if (item.ProductionYear >= TestUtils.MEDIEVAL_ITEM_THRESHOLD)
                {
                    medievalItemCount++;
                }
                else
                {
                    ancientItemCount++;
                }
                // Count and price sum per rarity give the per-rarity average in the report.
                itemSameRaritiesDict[item.FinalRarity]++;
                itemSameRaritiesAverageDict[item.FinalRarity] += item.FinalPrice;
                // For example, a final price of 7,500 falls in the first range whose threshold is
                // not below it.
                PriceRange priceRange = PriceRangeMethods.GetPriceRange(item.FinalPrice);
                itemPriceRangeDict[priceRange]++;
                // Both flags give 2, exactly one gives 1, and none leaves 0.
                int specialFeature = 0;
                if (item.HasPersonality && item.HasContext)
                {
                    specialFeature = 2;
                }
                else if (item.HasPersonality || item.HasContext)
                {
                    specialFeature = 1;
                }
                itemSpecialFeaturesDict[specialFeature]++;
                itemAveragePrice += item.FinalPrice;
                // Ties keep the first item met, as both comparisons are strict.
                if (itemMinimumPrice == 0 || item.FinalPrice < itemMinimumPrice)
                {
                    itemMinimumPrice = item.FinalPrice;
                    itemMinimumPriceDescription = item.ToString();
                }
                if (item.FinalPrice > itemMaximumPrice)
                {
                    itemMaximumPrice = item.FinalPrice;
                    itemMaximumPriceDescription = item.ToString();
                }

                // A seller customer for this FameLevel is given the generated item and then an
                // estimated price, at NORMAL difficulty with a 0 modifier, so the estimate can be
                // set beside the item's own price.
                Customer customer = CustomerGeneratorService.GenerateNewCustomer(progressionLevel, null, 0, false, CustomerType.SELLER);
                customer.InventoryItem = new InventoryItem(item);
                CustomerGeneratorService.AssignEstimatedPriceOnCustomer(customer, DifficultyLevel.NORMAL, 0f);

                customerAverageEstimatedPrice += customer.EstimatedPrice;
                if (customerMinimumEstimatedPrice == 0 || customer.EstimatedPrice < customerMinimumEstimatedPrice)
                {
                    customerMinimumEstimatedPrice = customer.EstimatedPrice;
                }
                if (customer.EstimatedPrice > customerMaximumEstimatedPrice)
                {
                    customerMaximumEstimatedPrice = customer.EstimatedPrice;
                }

                // Counts how often each base item is picked, showing how evenly the generator
                // spreads them.
                if (baseItemIdOccurenciesDict.ContainsKey(item.BaseItem.Id))
                {
                    baseItemIdOccurenciesDict[item.BaseItem.Id]++;
                }
                else
                {
                    baseItemIdOccurenciesDict[item.BaseItem.Id] = 1;
                }
            }

            string              result;
            result = "Generated " + itemCount + " items for progressionLevel " + progressionLevel.ToString() + " (" + (int)progressionLevel + ")!\n\n";
            // Percentages divide by numberOfIterations; for example, 37 fakes out of 1,000 print
            // as 3.7%.
            result += "counterfeitItemCount " + counterfeitItemCount + " - ( " + TestUtils.GetPercentageString(counterfeitItemCount, numberOfIterations) + ")\n\n";
            result += "modernItemCount " + modernItemCount + " - ( " + TestUtils.GetPercentageString(modernItemCount, numberOfIterations) + " )\n";
            result += "oldItemCount " + oldItemCount + " - ( " + TestUtils.GetPercentageString(oldItemCount, numberOfIterations) + " )\n";
            result += "renaissanceItemCount " + renaissanceItemCount + " - ( " + TestUtils.GetPercentageString(renaissanceItemCount, numberOfIterations) + " )\n";
            result += "medievalItemCount " + medievalItemCount + " - ( " + TestUtils.GetPercentageString(medievalItemCount, numberOfIterations) + " )\n";
            result += "ancientItemCount " + ancientItemCount + " - ( " + TestUtils.GetPercentageString(ancientItemCount, numberOfIterations) + " )\n\n";

            foreach (KeyValuePair<Rarity, int> occurrency in itemSameRaritiesDict)
            {
                // A rarity with no items prints an average of 0, since GetAverage returns 0 for
                // zero entries with a zero sum.
                result += occurrency.Key.ToString() + "ItemCount " + occurrency.Value + " - ( " + TestUtils.GetPercentageString(occurrency.Value, numberOfIterations) + " ) - averagePrice ";
                result += TestUtils.GetAverageString(itemSameRaritiesAverageDict[occurrency.Key], occurrency.Value) + "\n";
            }
            result += "\n";
            foreach (KeyValuePair<PriceRange, int> occurrency in itemPriceRangeDict)
            {
                result += occurrency.Key.ToString() + "ItemCount " + occurrency.Value + " - ( " + TestUtils.GetPercentageString(occurrency.Value, numberOfIterations) + " )\n";
            }
            result += "\n";
            foreach (KeyValuePair<int, int> occurrency in itemSpecialFeaturesDict)
            {
                result += occurrency.Key.ToString() + "SpecialFeaturesItemCount " + occurrency.Value + " - ( " + TestUtils.GetPercentageString(occurrency.Value, numberOfIterations) + " )\n";
            }
            result += "\n";
            result += "minimumPrice " + itemMinimumPrice + "\n";
            result += "minimumPriceItemDescription " + itemMinimumPriceDescription + "\n";
            result += "maximumPrice " + itemMaximumPrice + "\n";
            result += "maximumPriceItemDescription " + itemMaximumPriceDescription + "\n";
            // Rounded to the nearest whole price.
            result += "averagePrice " + TestUtils.GetAverage(itemAveragePrice, itemCount, true) + "\n";

            result += "customerMinimumEstimatedPrice " + customerMinimumEstimatedPrice + "\n";
            result += "customerMaximumEstimatedPrice " + customerMaximumEstimatedPrice + "\n";
            result += "customerAverageEstimatedPrice " + TestUtils.GetAverage(customerAverageEstimatedPrice, itemCount, true) + "\n";

            // The customers' summed estimates as a percentage of the items' summed prices; for
            // example, 90,000 against 100,000 prints 90%.
            result += "averageDifference " + TestUtils.GetPercentageString(customerAverageEstimatedPrice, itemAveragePrice) + "\n";

            // Sorted by descending count, so the most frequent base items come first.
            var sortedBaseItemIdOccurenciesDict = baseItemIdOccurenciesDict.OrderByDescending(entry => entry.Value).ToDictionary(t => t.Key, t => t.Value);
            result += "occurrenciesPerItem " + Utils.DictionaryToString(sortedBaseItemIdOccurenciesDict) + "\n";

            Debug.Log(result);

            // The same values as the report above, in the same order but without labels or item
            // descriptions, one per line.
            string test = counterfeitItemCount + "\n";
            test += TestUtils.GetPercentageString(counterfeitItemCount, numberOfIterations) + "\n";

            test += modernItemCount + "\n";
            test += TestUtils.GetPercentageString(modernItemCount, numberOfIterations) + "\n";
            test += oldItemCount + "\n";
            test += TestUtils.GetPercentageString(oldItemCount, numberOfIterations) + "\n";
            test += renaissanceItemCount + "\n";
            test += TestUtils.GetPercentageString(renaissanceItemCount, numberOfIterations) + "\n";
            test += medievalItemCount + "\n";
            test += TestUtils.GetPercentageString(medievalItemCount, numberOfIterations) + "\n";
            test += ancientItemCount + "\n";
            test += TestUtils.GetPercentageString(ancientItemCount, numberOfIterations) + "\n";

            foreach (KeyValuePair<Rarity, int> occurrency in itemSameRaritiesDict)
            {
                test += occurrency.Value + "\n";
                test += TestUtils.GetPercentageString(occurrency.Value, numberOfIterations) + "\n";
                test += TestUtils.GetAverageString(itemSameRaritiesAverageDict[occurrency.Key], occurrency.Value) + "\n";
            }
            foreach (KeyValuePair<PriceRange, int> occurrency in itemPriceRangeDict)
            {
                test += occurrency.Value + "\n";
                test += TestUtils.GetPercentageString(occurrency.Value, numberOfIterations) + "\n";
            }
            foreach (KeyValuePair<int, int> occurrency in itemSpecialFeaturesDict)
            {
                test += occurrency.Value + "\n";
                test += TestUtils.GetPercentageString(occurrency.Value, numberOfIterations) + "\n";
            }

            test += itemMinimumPrice + "\n";
            test += itemMaximumPrice + "\n";
            test += TestUtils.GetAverage(itemAveragePrice, itemCount, true) + "\n";
            test += customerMinimumEstimatedPrice + "\n";
            test += customerMaximumEstimatedPrice + "\n";
            test += TestUtils.GetAverage(customerAverageEstimatedPrice, itemCount, true) + "\n";
            test += TestUtils.GetPercentageString(customerAverageEstimatedPrice, itemAveragePrice) + "\n";
            Debug.Log(test);
        }

        // Covers generation and reporting for every FameLevel together.
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startingTime));
    }
}
