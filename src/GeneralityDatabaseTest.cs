/*
 * When go is set, scans every generality record once. It logs any name or surname that has
 * surrounding whitespace, counts how often each male name, female name and surname occurs, and
 * collects names seen under both genders. LogResults then prints only the entries that occur more
 * than once, highest count first, followed by the unisex names. The elapsed milliseconds are
 * logged last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GeneralityDatabaseTest : MonoBehaviour {
    public bool go;

    void Start() {
        if (!go) {
            return;
        }

        int startTime = System.Environment.TickCount;
        var allGeneralityList = DatabaseManager.Instance.DataService.FindAllGenerality();
        var maleNamesDic = new Dictionary<string, int>();
        var femaleNamesDic = new Dictionary<string, int>();
        var surnamesDic = new Dictionary<string, int>();
        var unisexNamesList = new List<string>();

        foreach (var generality in allGeneralityList) {
            var name = generality.Name;
            // A value differs from its trimmed copy only when it has leading or trailing
            // whitespace.
            if (name != name.Trim()) {
                Debug.LogError("Name -" + name + "- has to be trimmed");
            }

            var surname = generality.Surname;
            if (surname != surname.Trim()) {
                Debug.LogError("Surname -" + surname + "- has to be trimmed");
            }

            // Any gender other than MALE is counted as female.
            if (generality.Gender == Gender.MALE) {
                if (maleNamesDic.ContainsKey(name)) {
                    maleNamesDic[name]++;
                } else {
                    maleNamesDic[name] = 1;
                }
            } else {
                if (femaleNamesDic.ContainsKey(name)) {
                    femaleNamesDic[name]++;
                } else {
                    femaleNamesDic[name] = 1;
                }
            }

            // This check runs after every record, so a name is added again on each later
            // occurrence once both dictionaries hold it. For example, male then female then female
            // "Alex" adds it twice.
            if (maleNamesDic.ContainsKey(name) && femaleNamesDic.ContainsKey(name)) {
                unisexNamesList.Add(name);
            }

            if (surnamesDic.ContainsKey(surname)) {
                surnamesDic[surname]++;
            } else {
                surnamesDic[surname] = 1;
            }
        }

        LogResults(maleNamesDic, femaleNamesDic, surnamesDic, unisexNamesList);
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime));
    }

    /// <summary>
    /// Builds the whole report into one string so that it appears as a single log entry.
    /// </summary>
    static void LogResults(Dictionary<string, int> maleNames, Dictionary<string, int> femaleNames, Dictionary<string, int> surnames, List<string> unisexNames) {
        string output = "Tested all generalities!\n";
        // Entries are sorted by count descending, and names seen only once are left out.
        foreach (KeyValuePair<string, int> entry in maleNames.OrderByDescending((entry) => entry.Value)) {
    
            if (entry.Value > 1) {
                output += "Male name " + entry.Key + " occurred " + entry.Value + " times.\n";
            }
        }

        output += "\n";

        foreach (KeyValuePair<string, int> entry in femaleNames.OrderByDescending((entry) => entry.Value)) {

            if (entry.Value > 1) {
                output += "Female name " + entry.Key + " occurred " + entry.Value + " times.\n";
            }
        }

        output += "\n";

        foreach (KeyValuePair<string, int> entry in surnames.OrderByDescending((entry) => entry.Value)) {

            if (entry.Value > 1) {
                output += "Surname " + entry.Key + " occurred " + entry.Value + " times.\n";
            }
        }

        output += "\n";
        // The unisex list is joined as it stands, so any repeated names appear repeatedly.
        output += "Unisex names: "+ string.Join(", ", unisexNames);
        Debug.Log(output);
    }
}
