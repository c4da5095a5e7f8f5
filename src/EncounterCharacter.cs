/// <summary>
/// EncounterCharacterMethods lives in EncounterCharacterMethods.cs. Names are data strings and sprite names.
/// </summary>
public enum EncounterCharacter
{
    WINGMAN,
    BUREAUCRAT,
    MICKEY
}
