/// <summary>
/// EncounterTypeMethods lives in EncounterTypeMethods.cs. Names are data strings.
/// </summary>
public enum EncounterType
{
    NEUTRAL,
    POSITIVE,
    NEGATIVE
}
