/*
 * Browses generality records one at a time, showing each record's full name and gender.
 * ChangeGenerality steps through the loaded list and wraps at both ends. SearchGenerality jumps to
 * a 1-based list position typed by the user. UpdateData only logs an out-of-range index, leaving
 * the previous text in place.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GeneralityAppearanceTest : MonoBehaviour {
    [SerializeField] TextMeshProUGUI recordText;
    [SerializeField] Text inputTextId;

    List<Generality> allGeneralityList;
    int currentGeneralityIndex;

    void Start() {
        allGeneralityList = DatabaseManager.Instance.DataService.FindAllGenerality();
        UpdateData();
    }

    public void ChangeGenerality(bool increment) {
        // Stepping below 0 wraps to the last index, and stepping past the end wraps to 0.
        currentGeneralityIndex = increment ? currentGeneralityIndex + 1 : currentGeneralityIndex - 1;
        if (currentGeneralityIndex < 0) {
            currentGeneralityIndex = allGeneralityList.Count - 1;
        } else if (currentGeneralityIndex >= allGeneralityList.Count) {
            currentGeneralityIndex = 0;
        }
        UpdateData();
    }

    public void SearchGenerality() {
        if (string.IsNullOrEmpty(inputTextId.text)) {
            Debug.LogError("Search id is empty!");
            return;
        }

        try {
            // An input of 5 selects index 4, which is a list position, not a record id. A parse
            // failure is logged and the index stays where it was.
            currentGeneralityIndex = int.Parse(inputTextId.text) - 1;
        } catch {
            Debug.LogError("Error while parsing Id!");
        }
        UpdateData();
    }

    void UpdateData() {
        try {
            // A typed position such as 0 or one past the count lands here and is only logged.
            var generality = allGeneralityList.ElementAt(currentGeneralityIndex);
            recordText.text = generality.GetFullName() + " - " + generality.Gender.ToString();
        } catch (System.ArgumentOutOfRangeException) {
            Debug.LogError("Id not found!");
        }
    }
}
