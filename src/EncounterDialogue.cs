/*
 * One dialogue step of an encounter, linked back to it by EncounterId, holding the choices offered
 * at that step. SQLite4Unity3d ignores the choice list, so the list is filled separately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EncounterDialogue {

    [SerializeField] private int id;
    [SerializeField] private int encounterId;
    [SerializeField] private string localizationKey;
    /// <summary>
    /// List of the different possible choices the user has to make in this interaction.
    /// </summary>
    [SerializeField] private List < EncounterChoice > choiceList = new List < EncounterChoice > ();

    [SQLite4Unity3d.PrimaryKey]
    public int Id {
    	get {
    		return 	id;
    	}
    	set {
    		id = value;
    	}
    }

    public int EncounterId {
    	get {
    		return 	encounterId;
    	}
    	set {
    		encounterId = value;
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

    /// <summary>
    /// The property has no setter, so callers add to the existing list instead of replacing it.
    /// </summary>
    [SQLite4Unity3d.Ignore]
    public List < EncounterChoice > ChoiceList {
    	get {
    		return 	choiceList;
    	}
    }

    [SQLite4Unity3d.Ignore]
    public string Description {
        get {
            // A null or empty localization key falls back to a key built from the id, so dialogue
            // 7 without a key reads "encounterDialogue7".
            if ( string.IsNullOrEmpty ( localizationKey ) ) {
                return Localization.LocalizationManager.Instance.GetTextByKey ( ( "encounterDialogue" + id ) );
            } else {
                return Localization.LocalizationManager.Instance.GetTextByKey ( localizationKey );
            }
        }
    }

    public override string ToString () {
    	return string.Format ( "[EncounterDialogue: Id={0}, EncounterId={1}, LocalizationKey={2}, ChoiceList={3}]", id, encounterId, localizationKey, choiceList.ListToString () );
    }
}
