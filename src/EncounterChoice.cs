/*
 * Describes one choice inside an encounter dialogue. It belongs to a dialogue by id and points at
 * the next dialogue by id, or at -1 to end the encounter. A condition key and value may gate it,
 * and it carries the effects applied when it is chosen. SQLite4Unity3d ignores the effect list, so
 * that list is filled apart from the column mapping. The choice's text comes from localization,
 * with negative cash costs appended to the label.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EncounterChoice {

    [SerializeField] private int id;
    [SerializeField] private int encounterDialogueId;
    [SerializeField] private string localizationKey;
    [SerializeField] private Condition conditionKey;
    [SerializeField] private string conditionValue;
    [SerializeField] private int nextEncounterDialogueId;
    /// <summary>
    /// What happens to the user if he chooses this option.
    /// </summary>
    [SerializeField] private List < EncounterEffect > effectList = new List < EncounterEffect > ();

    [SQLite4Unity3d.PrimaryKey]
    public int Id {
    	get {
    		return 	id;
    	}
    	set {
    		id = value;
    	}
    }

    public int EncounterDialogueId {
    	get {
    		return 	encounterDialogueId;
    	}
    	set {
    		encounterDialogueId = value;
    	}
    }

    public string LocalizationKey {
        get {
    		return 	localizationKey;
    	}
    	set {
    		localizationKey = value;
    	}
    }

    public Condition ConditionKey {
        get {
            return 	conditionKey;
        }
        set {
            conditionKey = value;
        }
    }

    public string ConditionValue {
        get {
            return 	conditionValue;
        }
        set {
            conditionValue = value;
        }
    }

    public int NextEncounterDialogueId {
        get {
            return 	nextEncounterDialogueId;
        }
        set {
            nextEncounterDialogueId = value;
        }
    }

    [SQLite4Unity3d.Ignore]
    public List < EncounterEffect > EffectList {
    	get {
    		return 	effectList;
    	}
    }

    [SQLite4Unity3d.Ignore]
    public bool IsFinal {
        get {
            // -1 is the sentinel for no following dialogue, so the encounter ends after this
            // choice.
            return ( nextEncounterDialogueId == -1 );
        }
    }

    /// <summary>
    /// Gets the localized description.
    /// </summary>
    /// <returns>The localized description.</returns>
    public string GetDescription ( Game game ) {
        string conditionColoredValue = "";
        // When the condition holds, the choice label is shown next to the condition description;
        // otherwise the unknown placeholder takes its place.
        if ( ConditionMethods.IsValid ( conditionKey, conditionValue, game ) ) {
            conditionColoredValue = GetLabel ( game.FameLevel );
        }else {
            conditionColoredValue = TextService.UnkownValue ();
        }
        return TextService.GetLabelAndValue ( ConditionMethods.GetDescription( conditionKey, conditionValue, game ), conditionColoredValue, false, false );
    }

	/// <summary>
	/// Gets the localized label.
	/// </summary>
	/// <returns>The localized string.</returns>
	public string GetLabel ( FameLevel fameLevel ) {
		string label = "";
		if ( string.IsNullOrEmpty ( localizationKey ) ) {
			// Without an explicit key, the label falls back to a key built from the id, so choice
			// 12 reads "encounterChoice12".
			label = Localization.LocalizationManager.Instance.GetTextByKey ( ( "encounterChoice" + id ) );
		} else {
			label = Localization.LocalizationManager.Instance.GetTextByKey ( localizationKey );
		}

		foreach ( EncounterEffect encounterEffect in effectList ) {
			if ( encounterEffect.Key == Effect.CASH ) {
				// int.Parse throws on a non-numeric value, so cash effect values must be integer
				// strings.
				int cash = int.Parse ( encounterEffect.Value );
				if ( cash < 0 ) {
					// Only costs are appended; a positive cash gain leaves the label unchanged.
					label += ( " " + TextService.ColoredValue( cash, true, true, true ) );
				}
			} else if ( encounterEffect.Key == Effect.LEVEL_CASH ) {
				int cash = int.Parse ( encounterEffect.Value );
				if ( cash < 0 ) {
					// Level cash is scaled to the current fame level through Utils.GetLevelCash
					// before it is displayed, while plain cash is shown as stored.
					label += ( " " + TextService.ColoredValue( Utils.GetLevelCash( cash, fameLevel ), true, true, true ) );
				}
			}
		}
		return label;
	}

    public override string ToString () {
    	return string.Format ( "[EncounterChoice: Id={0}, EncounterDialogueId={1}, LocalizationKey={2}, ConditionKey={3}, ConditionValue={4}, NextEncounterDialogueId={5}, EffectList={6}]", id, encounterDialogueId, localizationKey, conditionKey, conditionValue, nextEncounterDialogueId, effectList.ListToString () );
    }

}
