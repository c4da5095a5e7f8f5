/*
 * One condition row, tied to an encounter through EncounterId. It pairs a Condition key with a
 * value stored as a string, so whatever checks the condition must interpret that value.
 */
using System;
using UnityEngine;

[Serializable]
public class EncounterCondition {

    [SerializeField] private int id;
    [SerializeField] private int encounterId;
    [SerializeField] private Condition key;
    [SerializeField] private string value;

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

    public Condition Key {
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
    		// this.value is needed because the setter's implicit parameter is also named value.
    		this.value = value;
    	}
    }

    public override string ToString () {
    	return string.Format ( "[EncounterCondition: Id={0}, EncounterId={1}, Key={2}, Value={3}]", id, encounterId, key, value );
    }
}
