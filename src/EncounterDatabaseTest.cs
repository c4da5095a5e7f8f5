/*
 * When go is set, on Start it validates every encounter from the database and logs an error for
 * each problem. A problem is a dialogue description or a choice label that begins with the
 * localization error prefix, or a non-final choice whose next dialogue id is absent from its own
 * encounter. It finishes by logging the elapsed milliseconds.
 */
using UnityEngine;

public class EncounterDatabaseTest : MonoBehaviour {
    public bool go;

    /// <summary>
    /// Text beginning with this prefix is treated as an unresolved localization key.
    /// </summary>
    const string STARTING_STRING_FOR_LOCALIZATION_ERROR = "[ERROR KEY";

    void Start() {
        if (!go) {
            return;
        }

        int startTime = System.Environment.TickCount;

        var allEncounterList = DatabaseManager.Instance.DataService.GetAllEncounter();
        foreach (var encounter in allEncounterList) {
            foreach (var encounterDialogue in encounter.DialogueList) {
                if (encounterDialogue.Description.StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR)) {
                    Debug.LogError("Localization key error in EncounterDialogue id " + encounterDialogue.Id);
                }

                foreach (var encounterChoice in encounterDialogue.ChoiceList) {
                    // Only the NOVICE fame level label of each choice is checked.
                    if (encounterChoice.GetLabel(FameLevel.NOVICE).StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR)) {
                        Debug.LogError("Localization key error in EncounterDialogue id " + encounterDialogue.Id + " and choice id " + encounterChoice.Id);
                    }

                    // Final choices skip the lookup; for any other choice, a null from GetDialogue
                    // means the target id is absent from this encounter.
                    if (!encounterChoice.IsFinal && encounter.GetDialogue(encounterChoice.NextEncounterDialogueId) == null) {
                        Debug.LogError("EncounterChoice has NextEncounterDialogueId " + encounterChoice.NextEncounterDialogueId + " not present in encounter id " + encounter.Id);
                    }
                }
            }
        }

        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime));
    }
}
