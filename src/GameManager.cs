using UnityEngine;

/// <summary>
/// Persistent singleton that holds the current Game and the LifetimeStats. It wraps the day-cycle
/// steps of Game and saves the game at the points where its GamePhase can be resumed.
/// </summary>
public class GameManager : MonoBehaviour
{
    private const int SAVEGAME_INDEX = 0;

    private static GameManager instance;

    private Game game;
    private LifetimeStats lifetimeStats;

    public static GameManager Instance
    {
        get { return instance; }
    }

    public Game Game { get => this.game; }
    public LifetimeStats LifetimeStats { get => this.lifetimeStats; }

    /// <summary>
    /// Loads the lifetime stats and the saved game, if any: MGD_GameStart then resumes its GamePhase.
    /// A main file that fails to load is replaced by its backup.
    /// </summary>
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;

        this.lifetimeStats = SaveService.LoadLifetimeStats() ?? SaveService.CopyLifetimeStatsBackupAndLoad() ?? new LifetimeStats();

        if (SaveService.SavegameExists(SAVEGAME_INDEX))
        {
            this.game = SaveService.LoadGame(SAVEGAME_INDEX) ?? SaveService.CopySavegameBackupAndLoad(SAVEGAME_INDEX);
        }
    }

    private void Update()
    {
        this.game?.IncrementTimePlayed(Time.deltaTime);
    }

    /// <summary>
    /// Builds the game as GameSimulatorTest does; its GamePhase stays None, which MGD_GameStart
    /// reads as a fresh game.
    /// </summary>
    public void StartNewGame(string nickname, Avatar avatar, DifficultyLevel difficulty)
    {
        Player player = new Player(nickname, avatar.Charisma, avatar.Competence, avatar.Insight, avatar.Luck, avatar.Reputation, avatar.Id);
        this.game = new Game(player, new Shop(DatabaseManager.Instance.DataService.GetStartingShop()), difficulty);
        this.game.AssignStartingItems();

        SaveGame();
    }

    /// <summary>
    /// Also settles the pawns that ended this morning: a returning pawner buys the item back at the
    /// task cost, an escaped one leaves it to the shop. Not saved here: the phase is set afterwards
    /// by MGD_StartDay, whose newspaper saves the day.
    /// </summary>
    public void StartNewDay()
    {
        this.game.StartNewDay();

        foreach (InventoryItemTask task in this.game.CompletedTasks)
        {
            if (task.Type == InventoryItemTaskType.PAWN_RETURN)
            {
                this.game.Sell(this.game.Shop.GetInventoryItem(task.InventoryItemId), task.Cost);
            }
            else if (task.Type == InventoryItemTaskType.PAWN_ESCAPE)
            {
                this.game.PawnEscape(this.game.Shop.GetInventoryItem(task.InventoryItemId));
            }
        }
    }

    /// <summary>
    /// The rent is charged here, so the save made after it lets a reload skip this step
    /// (MainGameDirector.IsGameLoaded).
    /// </summary>
    public void ShowEndDay()
    {
        this.game.ShowEndDay();

        SaveGame();
    }

    public void CompleteEndDay()
    {
        this.game.CompleteEndDay();

        SaveService.SaveLifetimeStats(this.lifetimeStats, true);
    }

    public void StartInfiniteMode()
    {
        this.game.StartInfiniteMode();
    }

    public void SaveGame()
    {
        SaveService.SaveGame(this.game, SAVEGAME_INDEX, true);
    }
}
