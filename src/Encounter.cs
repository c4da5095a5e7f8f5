/*
 * Holds one encounter record. Its id, type, rarity and character are plain properties that
 * SQLite4Unity3d maps to columns. The condition and dialogue lists are marked Ignore, so whatever
 * loads the record must fill them separately. Dialogues can be looked up by position or by id, and
 * mythic rarity gives the encounter priority.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Encounter {

	[SerializeField] private int id;
	[SerializeField] private EncounterType type;
	[SerializeField] private Rarity rarity;
	[SerializeField] private EncounterCharacter character;
	/// <summary>
	/// List of conditions you need to meet for this encounter to show.
	/// </summary>
	[SerializeField] private List < EncounterCondition > conditionList = new List < EncounterCondition > ();
	/// <summary>
	/// List of the different possible encounter dialogues
	/// </summary>
	[SerializeField] private List < EncounterDialogue > dialogueList = new List < EncounterDialogue > ();

	[SQLite4Unity3d.PrimaryKey]
	public int Id {
		get {
			return 	id;
		}
		set {
			id = value;
		}
	}

	public EncounterType Type {
		get {
			return 	type;
		}
		set {
			type = value;
		}
	}

	public Rarity Rarity {
		get {
			return 	rarity;
		}
		set {
			rarity = value;
		}
	}

	public EncounterCharacter Character {
		get {
			return 	character;
		}
		set {
			character = value;
		}
	}

	[SQLite4Unity3d.Ignore]
	public List < EncounterCondition > ConditionList {
		get {
			return 	conditionList;
		}
	}

	[SQLite4Unity3d.Ignore]
	public List < EncounterDialogue > DialogueList {
		get {
			return 	dialogueList;
		}
	}

	[SQLite4Unity3d.Ignore]
	public EncounterDialogue FirstDialogue {
		get {
			// ElementAt(0) throws when the dialogue list is empty, so this getter expects at least
			// one dialogue to have been added first.
			return 	dialogueList.ElementAt ( 0 );
		}
	}

    /// <summary>
    /// Gets a dialogue.
    /// </summary>
    /// <returns>The EncounterDialogue.</returns>
    /// <param name="id">EncounterDialogue id.</param>
    public EncounterDialogue GetDialogue( int id ) {
        // Returns the first dialogue whose Id matches, or null when none does; duplicate ids are
        // not detected.
        return dialogueList.Find(x => x.Id == id);
    }

	[SQLite4Unity3d.Ignore]
	public bool HasPriority {
		get {
			return ( rarity == Rarity.MYTHIC );
		}
	}

	public override string ToString () {
		return string.Format ( "[Encounter: Id={0}, Type={1}, Rarity={2}, Character={3}, ConditionList={4}, DialogueList={5}]", id, type.ToString (), rarity.ToString (), character.ToString (), conditionList.ListToString (), dialogueList.ListToString () );
	}
}
