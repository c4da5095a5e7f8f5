/*
 * Maps fame points to a FameLevel through fixed minimum thresholds. It also supplies parsing,
 * localized names and a cash multiplier for each level. GetFameLevelFromFamePoints tests the
 * thresholds from the highest level down, so the first minimum reached decides the level.
 */
using System;
using UnityEngine;

public static class FameLevelMethods {

	private const int MAXIMUM_SKILL_POINTS = 36;
	private const int MAXIMUM_SHOP_POINTS_PREMIUM = 19;
	public const int MAXIMUM_FAME_POINTS = 55;

	public static FameLevel ParseFameLevel( string fameLevelString ) {
		try {
			if ( !string.IsNullOrEmpty ( fameLevelString ) ) {
				return ( FameLevel )Enum.Parse ( typeof ( FameLevel ), fameLevelString.ToUpperInvariant () );
			}
		} catch ( Exception e ) {
			Debug.LogError ( "Cannot parse ReputationLevel " + e.Message );
		}
		Debug.LogError ( "Cannot parse ReputationLevel " + fameLevelString );
		// Null, empty or unrecognized text yields NOVICE after the error is logged.
		return FameLevel.NOVICE;
	}

	public static string GetEnumName () {
		return TextService.Capitalize ( Localization.LocalizationManager.Instance.GetTextByKey ( "fameLevel" ) );
    }

    public static string GetEnumHelpText() {
        return TextService.Capitalize( Localization.LocalizationManager.Instance.GetTextByKey( "fameLevelHelp" ) );
    }

	/// <summary>
	/// Gets the FameLevel's translation.
	/// </summary>
	/// <returns>The name.</returns>
	public static string GetName ( this FameLevel fameLevel ) {
		return Localization.LocalizationManager.Instance.GetTextByKey ( "fameLevel" + TextService.Capitalize ( fameLevel.ToString ().ToLower () ) );
	}

	/// <summary>
	/// Gets the minimum fame points for this level.
	/// </summary>
	/// <returns>The minimum points for level.</returns>
	public static int GetMinimumPointsForLevel ( this FameLevel fameLevel ) {
		// Thresholds must rise from NOVICE to GRANDMASTER, because GetFameLevelFromFamePoints
		// tests them from the top down. A level not listed here reaches the throw below.
		switch ( fameLevel ) {
		case FameLevel.NOVICE:
			return 0;
		case FameLevel.BEGINNER:
			return 5;
		case FameLevel.APPRENTICE:
			return 8;
		case FameLevel.TALENTED:
			return 12;
		case FameLevel.REGULAR:
			return 17;
		case FameLevel.EXPERIENCED:
			return 23;
		case FameLevel.EXPERT:
			return 30;
		case FameLevel.MASTER:
			return 38;
		case FameLevel.GRANDMASTER:
			return 46;
		}
		throw new UnityException ( "FameLevel " + fameLevel.ToString() + " unknown!" );
	}

	/// <summary>
	/// Gets the reputation level from fame points.
	/// </summary>
	/// <returns>The reputation level from fame points.</returns>
	/// <param name="fame">Fame.</param>
	public static FameLevel GetFameLevelFromFamePoints ( int fame ) {
		// For example, 20 points fails the 46, 38, 30 and 23 checks and stops at REGULAR's 17,
		// while anything from 46 up is GRANDMASTER.
		if ( fame >= GetMinimumPointsForLevel ( FameLevel.GRANDMASTER ) ) {
			return FameLevel.GRANDMASTER;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.MASTER ) ) {
			return FameLevel.MASTER;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.EXPERT ) ) {
			return FameLevel.EXPERT;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.EXPERIENCED ) ) {
			return FameLevel.EXPERIENCED;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.REGULAR ) ) {
			return FameLevel.REGULAR;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.TALENTED ) ) {
			return FameLevel.TALENTED;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.APPRENTICE ) ) {
			return FameLevel.APPRENTICE;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.BEGINNER ) ) {
			return FameLevel.BEGINNER;
		}else if ( fame >= GetMinimumPointsForLevel ( FameLevel.NOVICE ) ) {
			return FameLevel.NOVICE;
		}
		// Only negative fame reaches this throw, since NOVICE's minimum is 0.
		throw new UnityException ( "Fame " + fame + " has an unknown level!" );
	}

	public static float GetCashMultiplierByLevel ( this FameLevel level ) {
		// Takes the level's underlying integer n and computes n * ((n + 1) / 2.0f). The float
		// division keeps half values, so an underlying value of 2 gives 2 * 1.5 = 3, and 0 gives
		// 0.
		return (int)level * ( ( (int)level + 1 ) / 2.0f );
	}

}
