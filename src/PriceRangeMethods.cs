/*
 * Maps each PriceRange to its upper price bound and finds the first range that holds a given
 * price.
 */
using UnityEngine;

public static class PriceRangeMethods
{
    /// <summary>
    /// Thresholds are inclusive upper bounds. The top range ends at long.MaxValue, so every price
    /// fits some range; an unknown value logs an error and returns 0.
    /// </summary>
    public static long GetThresholdValue(this PriceRange priceRange)
    {
        switch (priceRange)
        {
            case PriceRange.ONE_THOUSAND: return 1000;
            case PriceRange.FIVE_THOUSAND: return 5000;
            case PriceRange.TEN_THOUSAND: return 10000;
            case PriceRange.FIFTY_THOUSAND: return 50000;
            case PriceRange.ONE_HUNDRED_THOUSAND: return 100000;
            case PriceRange.FIVE_HUNDRED_THOUSAND: return 500000;
            case PriceRange.ONE_MILLION: return 1000000;
            case PriceRange.FIVE_MILLION: return 5000000;
            case PriceRange.TEN_MILLION: return 10000000;
            case PriceRange.FIFTY_MILLION: return 50000000;
            case PriceRange.PORCODDUE_MILLION: return long.MaxValue;
            default:
                Debug.LogError("GetThresholdValue of an unknown PriceRange " + priceRange.ToString());
                return 0;
        }
    }

    public static PriceRange GetPriceRange(long itemPrice)
    {
        // Tries ids from 0 upward and returns the first whose threshold is at or above the price.
        // This depends on the enum values being 0 to n-1 in rising threshold order. For example,
        // 1,000 gives ONE_THOUSAND and 1,001 gives FIVE_THOUSAND.
        for (int priceRangeId = 0; priceRangeId < System.Enum.GetValues(typeof(PriceRange)).Length; priceRangeId++)
        {
            if (itemPrice <= ((PriceRange)priceRangeId).GetThresholdValue())
            {
                return (PriceRange)priceRangeId;
            }
        }

        Debug.LogError("GetPriceRange could not get PriceRange for price " + itemPrice);
        return PriceRange.PORCODDUE_MILLION;
    }
}
