/*
 * The constructor starts the game through Screens and adds the fader. Tests then add the main
 * scene objects and step the day cycle by hand. Enter<T> calls a state behaviour's OnStateEnter,
 * since the Animator here runs no controller. Animation events are sent with BroadcastMessage, and
 * the effect is read from the last trigger each Animator recorded. Saved reads slot 0 back from
 * disk to check what was written. Support.Restart stands for a new session, which GameManager then
 * resumes from that save.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

/// <summary>
/// A new game, the day cycle through the MGD_ states and the end-of-day animation events, the save
/// that a new session resumes, and the end of the game, on the objects the host would add.
/// </summary>
public class DayCycleTests
{
    private readonly Game game;

    public DayCycleTests()
    {
        game = Screens.StartGame();
        Support.Add("FaderCanvas,Animator");
    }

    private static Game Saved()
    {
        // Loads slot 0 from disk, so each call shows what has been saved so far.
        return SaveService.LoadGame(0);
    }

    /// <summary>
    /// A fresh instance of the state behaviour is entered on the director's Animator, as the
    /// Animator would do on entering that state.
    /// </summary>
    private static void Enter<T>(MainGameDirector director) where T : StateMachineBehaviour
    {
        ((T)ScriptableObject.CreateInstance(typeof(T))).OnStateEnter(director.GetComponent<Animator>(), default(AnimatorStateInfo), 0);
    }

    private static string LastTrigger(Component component)
    {
        // Last throws when no trigger was set, so every caller expects one.
        return component.GetComponent<Animator>().Triggers.Last();
    }

    /// <summary>
    /// The objects of the main scene, its newspaper ad a prefab.
    /// </summary>
    private static MainGameDirector AddMainScene()
    {
        Support.Add("TabletCanvas,Animator");
        MainGameDirector director = (MainGameDirector)Support.Add("MainGameDirector,Animator", "endDayCanvas=+EndDayCanvas,Animator");
        // MGD_StartDay creates its newspaper ads from this prefab; the day-cycle test counts them.
        Support.Prefab(director.StartDayCanvas, "newspaperAdPrefab", "NewspaperAd");
        Engine.RunFrames(1);
        return director;
    }

    /// <summary>
    /// The first day of the game just started, then the end of that day up to the save made once
    /// the rent is paid.
    /// </summary>
    private static MainGameDirector PlayIntoFirstEndDay()
    {
        MainGameDirector director = AddMainScene();
        Enter<MGD_GameStart>(director);
        // A new game goes straight to the main game, while a resumed one at end of day triggers
        // endDay.
        Assert.Equal("mainGame", LastTrigger(director));

        director.GoToEndDay();
        Enter<MGD_EndDay>(director);
        // ShowEndDay is the animation event at which the rent is paid and the game saved.
        director.EndDayCanvas.BroadcastMessage("ShowEndDay");
        return director;
    }

    [Fact]
    public void CharacterCreationStartsASavedGameOnlyWithAName()
    {
        CharacterCreationCanvas canvas = (CharacterCreationCanvas)Support.Add("CharacterCreationCanvas");
        Engine.RunFrames(1);

        // Without a name, the game stays the same and a window opens; Click(0) closes it.
        canvas.StartButton();
        Assert.Same(game, GameManager.Instance.Game);
        Assert.True(AllWindowsCanvas.Instance.IsWindowOpen);
        Screens.Click(0);

        canvas.GetComponentInChildren<TMP_InputField>().text = "Bob";
        canvas.StartButton();

        Assert.Equal("Bob", GameManager.Instance.Game.Player.Nickname);
        Assert.Equal(LevelManager.SceneNames.AC_MainGame.ToString(), SceneManager.GetActiveScene().name);
        Assert.Equal("Bob", Saved().Player.Nickname);
        // A game just created is saved before any phase begins.
        Assert.Equal(GamePhase.None, Saved().GamePhase);
    }

    [Fact]
    public void DaysAdvanceThroughTheStatesAndTheSaveFollows()
    {
        MainGameDirector director = PlayIntoFirstEndDay();
        Assert.Equal(1, game.Day);
        Assert.Equal("startEndDay", LastTrigger(director.EndDayCanvas));
        Assert.Equal(GamePhase.EndDay, Saved().GamePhase);

        // Closing the tablet during end of day finishes it; the GoToNextDay event then moves the
        // day from 1 to 2 and triggers startDay.
        Object.FindObjectOfType<TabletCanvas>().CloseTablet();
        Assert.Equal("finishEndDay", LastTrigger(director.EndDayCanvas));
        director.EndDayCanvas.BroadcastMessage("GoToNextDay");
        Assert.Equal(2, game.Day);
        Assert.Equal("startDay", LastTrigger(director));

        Enter<MGD_StartDay>(director);
        Assert.Equal(2, Saved().Day);
        Assert.Equal(GamePhase.StartDay, Saved().GamePhase);
        // One ad for each employee and each auction offered for the newspaper.
        Assert.Equal(game.EmployeesForNewspaper.Count + game.AuctionsForNewspaper.Count, Object.FindObjectsOfType(typeof(NewspaperAd)).Length);

        director.StartDayCanvas.OpenShopButton();
        Assert.Equal("mainGame", LastTrigger(director));
    }

    [Fact]
    public void ANewSessionResumesTheSaveInItsPhaseWithoutPayingTheRentTwice()
    {
        PlayIntoFirstEndDay();
        // Cash after the first rent was paid.
        long cash = game.Cash;

        Support.Restart();
        Support.Add("GameManager");
        Assert.Equal(GamePhase.EndDay, GameManager.Instance.Game.GamePhase);
        MainGameDirector director = AddMainScene();
        Enter<MGD_GameStart>(director);
        Assert.Equal("endDay", LastTrigger(director));
        Assert.True(director.IsGameLoaded);

        Enter<MGD_EndDay>(director);
        director.EndDayCanvas.BroadcastMessage("ShowEndDay");
        // IsGameLoaded holds until ShowEndDay, which then skips the rent: cash and day are
        // unchanged.
        Assert.False(director.IsGameLoaded);
        Assert.Equal(cash, GameManager.Instance.Game.Cash);
        Assert.Equal(1, GameManager.Instance.Game.Day);
    }

    [Fact]
    public void AMainSaveThatFailsToLoadIsRestoredFromItsBackup()
    {
        // The main save is overwritten with text that can't be loaded.
        File.WriteAllText(SaveService.GetPersistentPath("savegame0.dat"), "not a save");

        Support.Restart();
        Support.Add("GameManager");

        // Ann is the game saved by the constructor, read back from the backup and written again as
        // the main save.
        Assert.Equal("Ann", GameManager.Instance.Game.Player.Nickname);
        Assert.Equal("Ann", Saved().Player.Nickname);
    }

    [Fact]
    public void AWonGameEndsAndOneMoreDayGoesOnInInfiniteMode()
    {
        MainGameDirector director = PlayIntoFirstEndDay();
        // 5000000000 is beyond int range, which fits the long cash, and is enough for the cash
        // win.
        game.EarnFromItem(5000000000);

        director.EndDayCanvas.ReadyToFinishEndDay();
        Assert.Equal(EndGameType.WIN_CASH, game.GameEnding);
        Assert.Equal("endGame", LastTrigger(director.EndDayCanvas));
        director.EndDayCanvas.BroadcastMessage("EndGame");

        // One more day clears the ending, turns on infinite mode and leads on through the fader to
        // finishing the day.
        Object.FindObjectOfType<EndGameCanvas>().JustOneMoreDayButton();
        FaderCanvas.Instance.ActivateReadyToGo();
        Engine.RunFrames(2);

        Assert.True(game.InfiniteMode);
        Assert.Equal(EndGameType.NONE, game.GameEnding);
        Assert.Equal("finishEndDay", LastTrigger(director.EndDayCanvas));
    }
}
