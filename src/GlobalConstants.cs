/// <summary>
/// Values shared by the whole game.
/// </summary>
public static class GlobalConstants
{
    /// <summary>
    /// The store page opened by the end-game screen.
    /// </summary>
    public const string StoreURL = "https://store.steampowered.com/";
}
