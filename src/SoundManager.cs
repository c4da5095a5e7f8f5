/*
 * Keeps one SoundManager alive across scene loads and gives each game event its own public method.
 * Each of those methods passes a fixed sound name to the shared private Play, which writes the
 * name and the current effects volume to the Unity console. Callers reach it through
 * SoundManager.Instance, which stays null until the first SoundManager in a scene has run Awake.
 */
using UnityEngine;

/// <summary>
/// Persistent singleton that plays the sound effects at the effects volume of the options.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and kept for the rest of the run; it is never cleared here.
    /// </summary>
    private static SoundManager instance;

    public static SoundManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // A second SoundManager, such as the copy in a scene loaded again, destroys its own object
        // and returns before touching instance, so the first one stays in use.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Keeps the object through scene loads, so the reference stored in instance goes on
        // pointing at a live object.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void Play(string soundName)
    {
        // The volume is read on each call, so a change in the options applies from the next sound
        // onward.
        Debug.Log("Sound: " + soundName + " at volume " + OptionsService.EffectsVolume);
    }

    #region Sounds
    /// <summary>
    /// Every method in this region only forwards its own fixed name to Play; a new sound needs one
    /// more method with a new name.
    /// </summary>
    public void PlayAlertSound()
    {
        Play("alert");
    }

    public void PlayAuctionExitSound()
    {
        Play("auctionExit");
    }

    public void PlayAuctionLoseSound()
    {
        Play("auctionLose");
    }

    public void PlayAuctionOfferSound()
    {
        Play("auctionOffer");
    }

    public void PlayAuctionSelectSound()
    {
        Play("auctionSelect");
    }

    public void PlayAuctionStartSound()
    {
        Play("auctionStart");
    }

    public void PlayAuctionTimerSound()
    {
        Play("auctionTimer");
    }

    public void PlayAuctionWinSound()
    {
        Play("auctionWin");
    }

    public void PlayBeginTaskSound()
    {
        Play("beginTask");
    }

    public void PlayBuyShopSound()
    {
        Play("buyShop");
    }

    public void PlayBuySkillSound()
    {
        Play("buySkill");
    }

    public void PlayCashSound()
    {
        Play("cash");
    }

    public void PlayChoiceButtonSound()
    {
        Play("choiceButton");
    }

    public void PlayEndTradeFailureSound()
    {
        Play("endTradeFailure");
    }

    public void PlayErrorSound()
    {
        Play("error");
    }

    public void PlayFireEmployeeSound()
    {
        Play("fireEmployee");
    }

    public void PlayHireEmployeeSound()
    {
        Play("hireEmployee");
    }

    public void PlayLeftRightArrowButtonSound()
    {
        Play("leftRightArrowButton");
    }

    public void PlayLevelUpSound()
    {
        Play("levelUp");
    }

    public void PlayLockSound()
    {
        Play("lock");
    }

    public void PlayPopupSound()
    {
        Play("popup");
    }

    public void PlayScanCustomerSound()
    {
        Play("scanCustomer");
    }

    public void PlayScanItemSound()
    {
        Play("scanItem");
    }

    public void PlayStartGameSound()
    {
        Play("startGame");
    }

    public void PlayTabletBackButtonSound()
    {
        Play("tabletBackButton");
    }

    public void PlayTabletButtonSound()
    {
        Play("tabletButton");
    }

    public void PlayUnlockSound()
    {
        Play("unlock");
    }
    #endregion
}
