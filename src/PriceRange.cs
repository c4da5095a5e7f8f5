/// <summary>
/// Values 0..n-1 ordered by ascending threshold, as PriceRangeMethods walks them by int cast.
/// </summary>
public enum PriceRange
{
    ONE_THOUSAND,
    FIVE_THOUSAND,
    TEN_THOUSAND,
    FIFTY_THOUSAND,
    ONE_HUNDRED_THOUSAND,
    FIVE_HUNDRED_THOUSAND,
    ONE_MILLION,
    FIVE_MILLION,
    TEN_MILLION,
    FIFTY_MILLION,
    PORCODDUE_MILLION
}
