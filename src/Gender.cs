/// <summary>
/// A customer's gender. M and F are older spellings of MALE and FEMALE; ToString gives the long names.
/// </summary>
public enum Gender
{
    MALE,
    FEMALE,
    M = MALE,
    F = FEMALE
}
