/// <summary>
/// Chooses how much of an item's description to show: COMPACT during a trade, FULL in the tablet's
/// item scan.
/// </summary>
public enum ItemDescriptionType
{
    FULL,
    COMPACT
}
