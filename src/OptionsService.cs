/*
 * Reads and writes player settings through PlayerPrefs. Each property maps to one key and falls
 * back to a default when that key is absent. Analytics consent is stored as an int and exposed as
 * a nullable bool, and the volume setters snap values near either end to exactly 0 or 1.
 */
using UnityEngine;

public static class OptionsService
{
    #region Constants

    private const float DEFAULT_MUSIC_VOLUME = 0.5f;
    private const float DEFAULT_EFFECTS_VOLUME = 0.7f;

    /// <summary>
    /// Returned by LocalizationId until a language has been stored.
    /// </summary>
    public const string DEFAULT_LOCALIZATION_ID = "";
    public const int DEFAULT_CURRENCY_ID = 0;

    /// <summary>
    /// -1 marks the unset state: the getter turns it into null, and the setter only ever stores 1
    /// or 0, so once consent is chosen this class cannot bring it back to null.
    /// </summary>
    private const int DEFAULT_ANALYTICS_CONSENT = -1; // 1 accepted, 0 refused

    private const string EFFECTS_VOLUME = "FX_VOLUME";
    private const string MUSIC_VOLUME = "MUSIC_VOLUME";

    private const string LOCALIZATION_ID = "LOCALIZATION_ID";
    private const string CURRENCY_ID = "CURRENCY_ID";
    private const string ANALYTICS_CONSENT = "ANALYTICS_CONSENT";

    #endregion


    public static string LocalizationId
    {
        get
        {
            return PlayerPrefs.GetString(LOCALIZATION_ID, DEFAULT_LOCALIZATION_ID);
        }
        set
        {
            PlayerPrefs.SetString(LOCALIZATION_ID, value);
        }
    }

    public static int CurrencyId
    {
        get
        {
            return PlayerPrefs.GetInt(CURRENCY_ID, DEFAULT_CURRENCY_ID);
        }
        set
        {
            PlayerPrefs.SetInt(CURRENCY_ID, value);
        }
    }

    public static bool? AnalyticsConsent
    {
        get
        {
            // Stored 1 reads as true, -1 as null, and every other int, including 0, as false.
            int consent = PlayerPrefs.GetInt(ANALYTICS_CONSENT, DEFAULT_ANALYTICS_CONSENT); // 1 accepted, 0 refused, -1 not chosen yet
            if (consent == DEFAULT_ANALYTICS_CONSENT)
                return null;
            else
                return consent == 1;
        }
        set
        {
            // Only true or false can be written; null throws, so the unset state exists only while
            // the key has never been saved.
            if (value == null)
                throw new UnityException("AnalyticsConsent cannot be set to null");

            PlayerPrefs.SetInt(ANALYTICS_CONSENT, value.Value ? 1 : 0);
        }
    }

    public static float EffectsVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(EFFECTS_VOLUME, DEFAULT_EFFECTS_VOLUME);
        }
        set
        {
            // Values at or below 0.01 store 0 and values at or above 0.99 store 1. So 0.005 saves
            // as 0, 0.995 saves as 1, and out-of-range input such as 1.5 or -0.2 is clamped;
            // anything in between is stored as given.
            if (value <= 0.01f)
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 0);
            }
            else if (value >= 0.99f)
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 1);
            }
            else
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, value);
            }
        }
    }

    public static float MusicVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(MUSIC_VOLUME, DEFAULT_MUSIC_VOLUME);
        }
        set
        {
            // Same snapping as EffectsVolume: 0.01 or less saves 0, and 0.99 or more saves 1.
            if (value <= 0.01f)
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 0);
            }
            else if (value >= 0.99f)
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 1);
            }
            else
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, value);
            }
        }
    }
}
