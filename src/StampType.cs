/// <summary>
/// The stamps of the item panels, in the order the inspector events pass them (ItemStamp.InfoButton).
/// </summary>
public enum StampType
{
    EXPERT_ESTIMATE,
    FAKE,
    PAWNED
}
