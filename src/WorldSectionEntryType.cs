/// <summary>
/// Two entry kinds, in declared order: ONGOING_EVENT, then QUEST.
/// </summary>
public enum WorldSectionEntryType
{
    ONGOING_EVENT,
    QUEST
}
