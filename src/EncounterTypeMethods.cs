/*
 * Parses an EncounterType from upper-cased text; null, empty or unparsable input logs an error and
 * yields NEUTRAL.
 */
using System;
using UnityEngine;

public static class EncounterTypeMethods {

    public static EncounterType ParseEncounterType( string encounterTypeString ) {
        try {
            if ( !string.IsNullOrEmpty ( encounterTypeString ) ) {
                return ( EncounterType )Enum.Parse ( typeof ( EncounterType ), encounterTypeString.ToUpperInvariant () );
            }
        } catch ( Exception e ) {
            // A parse exception is logged twice, once here with its message and once below with
            // the raw input.
            Debug.LogError ( "Cannot parse EncounterType " + e.Message );
        }
        Debug.LogError ( "Cannot parse EncounterType " + encounterTypeString );
        return EncounterType.NEUTRAL;
    }
}
