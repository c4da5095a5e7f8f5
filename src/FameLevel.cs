/// <summary>
/// Values run 1..9: callers index with (int)fameLevel - 1 and scale by the integer value. FameLevelMethods lives in
/// FameLevelMethods.cs.
/// </summary>
public enum FameLevel
{
    NOVICE = 1,
    BEGINNER,
    APPRENTICE,
    TALENTED,
    REGULAR,
    EXPERIENCED,
    EXPERT,
    MASTER,
    GRANDMASTER
}
