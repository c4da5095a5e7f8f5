/*
 * Extension helpers for the EncounterCharacter enum. They parse a character from text, and they
 * build sprite names and localization keys from the lowercased enum name. The name and description
 * read from LocalizationManager, and the description can hide its values behind an unknown
 * placeholder. A fixed display order of characters is also provided.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class EncounterCharacterMethods {

	public static EncounterCharacter ParseEncounterCharacter( string encounterCharacterString ) {
		try {
			if ( !string.IsNullOrEmpty ( encounterCharacterString ) ) {
				// Input is upper-cased before parsing, so "mickey" and "Mickey" both map to
				// MICKEY. A null or empty string, or text that fails to parse, falls through to
				// the logged error, and WINGMAN is returned.
				return ( EncounterCharacter )Enum.Parse ( typeof ( EncounterCharacter ), encounterCharacterString.ToUpperInvariant () );
			}
		} catch ( Exception e ) {
			Debug.LogError ( "Cannot parse EncounterCharacter " + e.Message );
		}
		Debug.LogError ( "Cannot parse EncounterCharacter " + encounterCharacterString );
		return EncounterCharacter.WINGMAN;
	}

	public static string GetSpriteName ( this EncounterCharacter encounterCharacter ) {
		return encounterCharacter.ToString ().ToLower();
	}

	/// <summary>
	/// Gets the localized name.
	/// </summary>
	/// <returns>The localized name.</returns>
    public static string GetName( this EncounterCharacter encounterCharacter ) {
		return Localization.LocalizationManager.Instance.GetTextByKey ( "encounterCharacter" + TextService.Capitalize ( encounterCharacter.ToString ().ToLower () ) );
	}

	/// <summary>
	/// Gets the description for this EncounterCharacter.
	/// </summary>
	/// <returns>The encounter character description.</returns>
    public static string GetDescription( this EncounterCharacter encounterCharacter, bool showInfo ) {
		// When showInfo is false, the unknown placeholder replaces both the name and the info
		// text, so the label layout stays the same whether or not the character is revealed.
		return TextService.GetLabelAndValue ( Localization.LocalizationManager.Instance.GetTextByKey ( "name" ), ( showInfo ? encounterCharacter.GetName () : TextService.UnkownValue () ), true, true ) + "\n\n"
		+ TextService.GetLabelAndValue ( TextService.Capitalize ( Localization.LocalizationManager.Instance.GetTextByKey ( "info" ) ), ( showInfo ? Localization.LocalizationManager.Instance.GetTextByKey ( "encounterCharacterDescription" + TextService.Capitalize ( encounterCharacter.ToString ().ToLower () ) ) : TextService.UnkownValue () ), true, true );
	}

	/// <summary>
	/// Gets the ordered encounter characters list.
	/// </summary>
	/// <returns>The ordered encounter characters list.</returns>
	public static List < EncounterCharacter > GetOrderedCharactersList () {
		return new List < EncounterCharacter > () {
			EncounterCharacter.WINGMAN,
			EncounterCharacter.BUREAUCRAT,
			EncounterCharacter.MICKEY
		};
	}

}
