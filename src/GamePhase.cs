/// <summary>
/// None must stay 0: a new Game leaves its phase at the default, which means "start a new day".
/// </summary>
public enum GamePhase
{
    None = 0,
    StartDay,
    MainGame,
    EndDay
}
