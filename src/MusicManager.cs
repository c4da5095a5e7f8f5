using UnityEngine;

/// <summary>
/// Persistent singleton that plays the music of the moment (district, auction, credits, end of
/// game) at the music volume of the options.
/// </summary>
public class MusicManager : MonoBehaviour
{
    private static MusicManager instance;

    private string currentTrack;
    private string trackBeforeCredits;

    public static MusicManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void Play(string trackName)
    {
        currentTrack = trackName;
        // No track before the credits (the main menu) leaves the music silent.
        if (!string.IsNullOrEmpty(trackName))
        {
            Debug.Log("Music: " + trackName + " at volume " + OptionsService.MusicVolume);
        }
    }

    public void AuctionHasStarted()
    {
        Play("auction");
    }

    public void DistrictHasChanged(District district)
    {
        Play("district" + district);
    }

    public void GameWon()
    {
        Play("gameWon");
    }

    public void GameLost()
    {
        Play("gameLost");
    }

    /// <summary>
    /// The end of an auction or of the end-game screen brings back the music of the shop's
    /// district.
    /// </summary>
    public void SpecialMomentHasEnded(District district)
    {
        DistrictHasChanged(district);
    }

    public void CreditsHaveStarted()
    {
        trackBeforeCredits = currentTrack;
        Play("credits");
    }

    public void CreditsClosed()
    {
        Play(trackBeforeCredits);
    }
}
