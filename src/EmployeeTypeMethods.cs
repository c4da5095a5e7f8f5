using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Extension to provide more functionality
/// </summary>
public static class EmployeeTypeMethods {

	/// <summary>
	/// Quick estimates use this fixed competence value; it is public so other code can read it.
	/// </summary>
	public const int EXPERT_QUICK_ESTIMATE_COMPETENCE = 8;
	/// <summary>
	/// Chance, from 0 to 1, that a quick estimate recognizes a fake; it does not scale with level.
	/// </summary>
	const float EXPERT_QUICK_ESTIMATE_RECOGNIZE_FAKE_PERCENTAGE = 0.6f;
	/// <summary>
	/// Treasure chance per expert level, so level 3 gives 0.04 * 3 = 0.12.
	/// </summary>
	const float EXPERT_TREASURE_PROBABILITY = 0.04f;
	/// <summary>
	/// The expert charges this share of the item's final price, so a 1000 item costs 50.
	/// </summary>
	const float EXPERT_COST_PERCENTAGE = 0.05f;

	/// <summary>
	/// The restorer charges this share of the value gained by restoring to VERY_GOOD.
	/// </summary>
	const float RESTORER_COST_PERCENTAGE = 0.3f;

	public const float FORGE_COST_PERCENTAGE = 0.3f;

	const float ADVERTISER_CUSTOMER_BONUS_PER_LEVEL = 0.15f;

	const float BOUNCER_IMPATIENT_MODIFIER_PER_LEVEL = -0.07f;

	/// <summary>
	/// These two constants are not used below; GetLevelString builds its own tags so it can add a
	/// color.
	/// </summary>
	const string LEVEL_VISUALIZATION_STRING = "sprite name=\"StarFull\"";
	const string LEVEL_VISUALIZATION_STRING_FILLER = "sprite name=\"StarEmpty\"";
	/// <summary>
	/// GetLevelString always draws this many stars, filled up to the level and empty after it.
	/// </summary>
	const int MAX_LEVEL = 3;

	/// <summary>
	/// Parses the employee type.
	/// </summary>
	/// <returns>The employee type.</returns>
	/// <param name="employeeTypeString">Employee type string.</param>
	public static EmployeeType ParseEmployeeType( string employeeTypeString ) {
		// Both an empty string and a name that is not in the enum fall through to the same error
		// log and default.
		try {
			if ( !string.IsNullOrEmpty ( employeeTypeString ) ) {
				// The input is upper-cased, so "expert" and "Expert" both parse to EXPERT.
				return ( EmployeeType )System.Enum.Parse ( typeof ( EmployeeType ), employeeTypeString.ToUpperInvariant () );
			}
		} catch ( System.Exception e ) {
			Debug.LogError ( "Cannot parse EmployeeType " + e.Message );
		}
		Debug.LogError ( "Cannot parse EmployeeType " + employeeTypeString );
		// ANALYST is the fallback, so bad data still yields a usable type and does not throw.
		return EmployeeType.ANALYST;
	}

	/// <summary>
	/// Gets the employee type name.
	/// </summary>
	/// <returns>The employee type name.</returns>
	public static string GetName ( this EmployeeType employeeType ) {
		// The key is "employeeType" plus the enum name lower-cased and then capitalized, so
		// LUCKY_GUY gives "employeeTypeLucky_guy".
		return Localization.LocalizationManager.Instance.GetTextByKey ( "employeeType" + TextService.Capitalize ( employeeType.ToString ().ToLower () ) );
	}

	/// <summary>
	/// Gets the employee type name and level.
	/// </summary>
	/// <returns>The employee type name and level.</returns>
	public static string GetNameAndLevel ( this EmployeeType employeeType, int level ) {
		return Localization.LocalizationManager.Instance.GetTextByKey ( "employeeType" + TextService.Capitalize ( employeeType.ToString ().ToLower () ) ) + " " + GetLevelString ( level );
	}


	/// <summary>
	/// Gets the level string.
	/// </summary>
	/// <returns>The level string.</returns>
	/// <param name="level">Level.</param>
	/// <param name="colorTag">Color tag.</param>
	public static string GetLevelString ( int level, bool withSpaces = false, string colorTag = "" ) {
		string levelString = "";
		string fullStar = "<sprite name=\"StarFull\"" + ( string.IsNullOrEmpty ( colorTag ) ? "" : " color=" + colorTag ) + ">";
		string emptyStar = "<sprite name=\"StarEmpty\"" + ( string.IsNullOrEmpty ( colorTag ) ? "" : " color=" + colorTag ) + ">";
		// A level of 0 or less gives three empty stars. A level above 3 gives three full stars.
		for ( int i = 1; i<=MAX_LEVEL; ++i ) {
			levelString += ( ( i <= level ) ? fullStar : emptyStar ) + ( withSpaces ? " " : "" );
		}
		return levelString;
	}

	/// <summary>
	/// Gets the localized description.
	/// </summary>
	/// <returns>The description.</returns>
	public static string GetDescription ( this EmployeeType employeeType ) {
		// The description text may use the placeholders competence, charisma, insight and luck;
		// each becomes the localized skill name in green.
		return TextService.ReplacePlaceholders ( Localization.LocalizationManager.Instance.GetTextByKey ( "employeeTypeDescription" + TextService.Capitalize ( employeeType.ToString ().ToLower () ) ), 
		                                         new KeyValuePair<string, string> ( "competence", TextService.ColoredText ( TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey ( "playerSkillCompetence" ) ) ),
		                                         new KeyValuePair<string, string> ( "charisma", TextService.ColoredText ( TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey ( "playerSkillCharisma" ) ) ),
		                                         new KeyValuePair<string, string> ( "insight", TextService.ColoredText ( TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey ( "playerSkillInsight" ) ) ),
		                                         new KeyValuePair<string, string> ( "luck", TextService.ColoredText ( TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey ( "playerSkillLuck" ) ) ) );
	}

	/// <summary>
	/// Gets the details of this EmployeeType for the tablet upgrade view
	/// </summary>
	/// <returns>The details.</returns>
	public static string GetDetails(this EmployeeType employeeType, int level, string colorTag = "" ) {
		return Localization.LocalizationManager.Instance.GetTextByKey ( "tabletEmpExperience" ).ToUpper () + "\n" + GetLevelString ( level, true, colorTag )
		+ "\n" + Localization.LocalizationManager.Instance.GetTextByKey ( "weeklyCost" ).ToUpper () + "\n" + Localization.LocalizationManager.Instance.GetLocalizedStringForCurrency ( GetWeeklyCost ( employeeType, level ) );
	}

	/// <summary>
	/// Gets the description with the details for this EmployeeType
	/// </summary>
	/// <returns>The details.</returns>
	public static string GetDescriptionWithDetails(this EmployeeType employeeType, int level, string colorTag = "" ) {
		return employeeType.GetDescription () + "\n\n" + employeeType.GetDetails( level, colorTag );
	}

	/// <summary>
	/// Gets whether or not the EmployeeType is active (vs passive).
	/// </summary>
	/// <returns><c>true</c>, if the EmployeeType is active, <c>false</c> otherwise.</returns>
	public static bool IsActive ( this EmployeeType employeeType ) {
		// Active types do a task on demand and have costs or charges. All other types are passive
		// and give a skill boost or a fixed modifier.
		return ( employeeType == EmployeeType.EXPERT || employeeType == EmployeeType.RESTORER || employeeType == EmployeeType.BRAINWASHER || employeeType == EmployeeType.FORGER );
	}

	/// <summary>
	/// Gets whether or not the EmployeeType is only available for premium users.
	/// </summary>
	/// <returns><c>true</c>, if only available to premium users is employee type, <c>false</c> otherwise.</returns>
	public static bool IsPremiumOnly ( this EmployeeType employeeType ) {
		return ( employeeType == EmployeeType.FORGER );
	}

	/// <summary>
	/// Gets the employee type list.
	/// </summary>
	/// <returns>The employee type list.</returns>
	public static List<EmployeeType> GetEmployeeTypeList( bool active ) {
		List<EmployeeType> activeOrPassive = new List<EmployeeType>();
		// The list follows enum declaration order.
		foreach ( EmployeeType type in System.Enum.GetValues ( typeof(EmployeeType) ) ) {
			if( active ) {
				if( type.IsActive () ) {
					activeOrPassive.Add ( type );
				}
			}else {
				if(!type.IsActive () ) {
					activeOrPassive.Add ( type );
				}
			}
		}
		return activeOrPassive;
	}

	/// <summary>
	/// Gets the weekly cost.
	/// </summary>
	/// <returns>The weekly cost.</returns>
	/// <param name="level">Level.</param>
	public static int GetWeeklyCost ( this EmployeeType employeeType, int level ) {
		// Cost grows five times per level within each group, for example 400, 2000, 10000. Levels
		// outside 1 to 3 log an error and return -1, so callers must not add the result to totals
		// unchecked.
		switch ( employeeType ) {
		case EmployeeType.ANALYST:
		case EmployeeType.CLERK:
		case EmployeeType.LUCKY_GUY:
		case EmployeeType.PROFILER:
			switch ( level ) {
			case 1: return 400;
			case 2: return 2000;
			case 3: return 10000;
			default:
				Debug.LogError ( "Unknown weekly cost for EmployeeType " + employeeType + " and level " + level );
				return -1;
			}
		case EmployeeType.ADVERTISER:
		case EmployeeType.BOUNCER:
			switch ( level ) {
			case 1: return 500;
			case 2: return 2500;
			case 3: return 12500;
			default:
				Debug.LogError ( "Unknown weekly cost for EmployeeType " + employeeType + " and level " + level );
				return -1;
			}
		case EmployeeType.EXPERT:
		case EmployeeType.RESTORER:
		case EmployeeType.FORGER:
			switch ( level ) {
			case 1: return 600;
			case 2: return 3000;
			case 3: return 15000;
			default:
				Debug.LogError ( "Unknown weekly cost for EmployeeType " + employeeType + " and level " + level );
				return -1;
			}
		case EmployeeType.BRAINWASHER:
			switch ( level ) {
			case 1: return 800;
			case 2: return 4000;
			case 3: return 20000;
			default:
				Debug.LogError ( "Unknown weekly cost for EmployeeType " + employeeType + " and level " + level );
				return -1;
			}
		default:
			Debug.LogError ( "Unknown weekly cost for EmployeeType " + employeeType + " and level " + level );
			return -1;
		}
	}

	/// <summary>
	/// Gets the charges per day.
	/// </summary>
	/// <returns>The charges per day.</returns>
	/// <param name="level">Level.</param>
	public static int GetChargesPerDay ( this EmployeeType employeeType, int level ) {
		if ( !employeeType.IsActive () ) {
			return 0;
		}
		// Only EXPERT and BRAINWASHER have daily charges. RESTORER and FORGER are active but fall
		// through to 0.
		if ( ( employeeType == EmployeeType.EXPERT || employeeType == EmployeeType.BRAINWASHER )) {
			switch ( level ) {
			case 1: return 1;
			case 2: return 2;
			case 3: return 3;
			default:
				Debug.LogError ( "Unknown uses per day for EmployeeType " + employeeType + " and level " + level );
				return -1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Gets the employee task cost (active EmployeeTypes).
	/// </summary>
	/// <returns>The task cost.</returns>
	public static int GetEmployeeTaskCost ( this EmployeeType employeeType, Item item ) {
		// -1 means there is no task price. BRAINWASHER and FORGER are active but also return -1
		// here.
		if ( !employeeType.IsActive () ) {
			return -1;
		}
		switch ( employeeType ) {
		case EmployeeType.EXPERT:
			return Mathf.RoundToInt ( item.FinalPrice * EXPERT_COST_PERCENTAGE );
		case EmployeeType.RESTORER:
			// This divides out the current condition modifier to get the base price, applies the
			// VERY_GOOD modifier, and takes 30% of the gain. Example: a final price of 500 at
			// modifier 0.5, with VERY_GOOD at 1.0, gives (1000 - 500) * 0.3 = 150.
			return Mathf.RoundToInt ( ( ( item.FinalPrice / ItemConditionMethods.GetPriceModifier ( item.ItemCondition ) * ItemConditionMethods.GetPriceModifier ( ItemCondition.VERY_GOOD ) ) - item.FinalPrice ) * RESTORER_COST_PERCENTAGE );
		default:
			return -1;
		}
	}

	/// <summary>
	/// Gets the boosted player skill.
	/// </summary>
	/// <returns>The boosted player skill.</returns>
	public static PlayerSkill? GetPlayerSkillBoost ( this EmployeeType employeeType ) {
		// Active types never boost a skill. ADVERTISER and BOUNCER are passive but also return
		// null.
		if( employeeType.IsActive () ) {
			return null;
		}
		switch ( employeeType ) {
		case EmployeeType.CLERK:
			return PlayerSkill.CHARISMA;
		case EmployeeType.LUCKY_GUY:
			return PlayerSkill.LUCK;
		case EmployeeType.ANALYST:
			return PlayerSkill.COMPETENCE;
		case EmployeeType.PROFILER:
			return PlayerSkill.INSIGHT;
		}
		return null;
	}

	/// <summary>
	/// Gets the player skill boost value.
	/// </summary>
	/// <returns>The player skill boost value.</returns>
	/// <param name="level">Level.</param>
	public static int GetPlayerSkillBoostValue ( this EmployeeType employeeType, int level ) {
		if ( employeeType.IsActive () ) {
			return 0;
		}
		switch ( employeeType ) {
		case EmployeeType.CLERK:
		case EmployeeType.LUCKY_GUY:
		case EmployeeType.ANALYST:
		case EmployeeType.PROFILER:
			switch ( level ) {
			case 1: return 1;
			case 2: return 2;
			case 3: return 3;
			}
			// Only boosting types with a level outside 1 to 3 reach this line.
			Debug.LogError ( "Unknown Player Skill Bonus Value per day for EmployeeType " + employeeType + " and level " + level );
			return -1;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Checks for treasure.
	/// (Expert)
	/// </summary>
	/// <returns><c>true</c>, if for treasure was checked, <c>false</c> otherwise.</returns>
	public static bool CheckForTreasure ( this EmployeeType employeeType, int level ) {
		// This always returns false for any type other than EXPERT. A level of 0 gives no chance.
		return ( employeeType == EmployeeType.EXPERT && Utils.ProbabilityCheck ( EXPERT_TREASURE_PROBABILITY * level ) );
	}

	/// <summary>
	/// Checks for fake if it recognizes.
	/// (Expert)
	/// </summary>
	/// <returns><c>true</c>, if fake was checked, <c>false</c> otherwise.</returns>
	public static bool ExpertQuickEstimateCheckFake () {
		return Utils.ProbabilityCheck ( EXPERT_QUICK_ESTIMATE_RECOGNIZE_FAKE_PERCENTAGE );
	}

	/// <summary>
	/// Gets the advertiser customer bonus.
	/// (Advertiser)
	/// </summary>
	/// <returns>The advertiser customer bonus per level.</returns>
	public static float GetAdvertiserCustomerBonus ( int level ) {
		// For example, level 2 gives 0.3 as a fractional bonus.
		return level * ADVERTISER_CUSTOMER_BONUS_PER_LEVEL;
	}

	/// <summary>
	/// Gets the bouncer impatient modifier.
	/// (Bouncer)
	/// </summary>
	/// <returns>The bouncer impatient modifier.</returns>
	public static float GetBouncerImpatientModifier ( int level ) {
		// The result is negative and grows in size with level; level 3 gives -0.21.
		return level * BOUNCER_IMPATIENT_MODIFIER_PER_LEVEL;
	}
}
