/*
 * One effect attached to a choice by EncounterChoiceId. It pairs an Effect key with a string value
 * and keeps a life count of remaining uses.
 */
using System;
using UnityEngine;

[Serializable]
public class EncounterEffect {

    [SerializeField] private int id;
    [SerializeField] private int encounterChoiceId;
    [SerializeField] private Effect key;
    [SerializeField] private string value;
    /// <summary>
    /// The effect will last for this many times.
    /// </summary>
    [SerializeField] private int life;

    [SQLite4Unity3d.PrimaryKey]
    public int Id {
    	get {
    		return 	id;
    	}
    	set {
    		id = value;
    	}
    }

    public int EncounterChoiceId {
    	get {
    		return 	encounterChoiceId;
    	}
    	set {
    		encounterChoiceId = value;
    	}
    }

    public Effect Key {
    	get {
    		return 	key;
    	}
    	set {
    		key = value;
    	}
    }

    public string Value {
    	get {
    		return 	value;
    	}
    	set {
    		this.value = value;
    	}
    }

    public int Life {
    	get {
    		return 	life;
    	}
    	set {
    		life = value;
    	}
    }

	public void ConsumeLife () {
		// Decrements only while life is positive, so calls never push it below zero, and a value
		// already at or below zero stays unchanged.
		if ( life > 0 ) {
			life--;
		}
	}

    public override string ToString () {
    	return string.Format ( "[EncounterEffect: Id={0}, EncounterChoiceId={1}, Key={2}, Value={3}, Life={4}]", id, encounterChoiceId, key.ToString(), value, life);
    }

}
