/// <summary>
/// NONE must stay the default value: a new Game never sets its ending, and the screens test != NONE.
/// </summary>
public enum EndGameType
{
    NONE = 0,
    WIN_CASH,
    WIN_DAYS,
    WIN_LEVEL,
    LOSE_CASH,
    DEMO
}
