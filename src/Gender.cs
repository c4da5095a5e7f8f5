/// <summary>
/// One gender under two spellings: MALE/FEMALE (DataService) and M/F (the appearance tests). ToString gives the
/// long names.
/// </summary>
public enum Gender
{
    MALE,
    FEMALE,
    M = MALE,
    F = FEMALE
}
