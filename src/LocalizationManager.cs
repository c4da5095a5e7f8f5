using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// Persistent singleton that holds the texts of the chosen language, read in Awake from the
    /// file "Localization/{id}.txt" under the streaming assets: one "key TAB text" a line, "\n"
    /// standing for a line break, empty lines and lines starting with # skipped.
    /// </summary>
    public class LocalizationManager : MonoBehaviour
    {
        /// <summary>
        /// The languages shipped, one text file each; the first one is the default, used while
        /// OptionsService.LocalizationId names none of them (its default is "").
        /// </summary>
        public static readonly string[] LOCALIZATION_LIST = { "en" };

        /// <summary>
        /// A missing key answers this prefix plus the key (EncounterDatabaseTest looks for it).
        /// </summary>
        public const string ERROR_KEY_PREFIX = "[ERROR KEY";

        private static LocalizationManager instance;

        private Dictionary<string, string> texts = new Dictionary<string, string>();
        private CultureInfo culture = new CultureInfo("en-US");

        /// <summary>
        /// Raised after a language change, so the UILocalization labels set their text again.
        /// </summary>
        public event Action OnLocalizationChanged;

        public static LocalizationManager Instance
        {
            get { return instance; }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            instance = this;

            LoadLocalization(GetCurrentLocalizationIndex());
        }

        private int GetCurrentLocalizationIndex()
        {
            return Math.Max(0, Array.IndexOf(LOCALIZATION_LIST, OptionsService.LocalizationId));
        }

        private void LoadLocalization(int index)
        {
            string path = Path.Combine(Application.streamingAssetsPath, "Localization", LOCALIZATION_LIST[index] + ".txt");
            this.texts.Clear();

            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0 || line.StartsWith("#"))
                    continue;

                this.texts[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
            }

            Debug.Log("Localization " + LOCALIZATION_LIST[index] + " loaded: " + this.texts.Count + " texts");
        }

        public string GetTextByKey(string key)
        {
            string text;
            if (key != null && this.texts.TryGetValue(key, out text))
                return text;

            return ERROR_KEY_PREFIX + " " + key + "]";
        }

        /// <summary>
        /// The amount with the currency of OptionsService.CurrencyId in front, e.g. "-$1,250".
        /// </summary>
        public string GetLocalizedStringForCurrency(long amount)
        {
            return (amount < 0 ? "-" : "") + TextService.GetCurrencyCharacter() + GetLocalizedStringForNumber(Math.Abs(amount));
        }

        public string GetLocalizedStringForNumber(long number)
        {
            return number.ToString("N0", this.culture);
        }

        public void SetNextLocalization()
        {
            ChangeLocalization(1);
        }

        public void SetPrevLocalization()
        {
            ChangeLocalization(-1);
        }

        /// <summary>
        /// Moves through the shipped languages with wrap-around, keeps the choice in the options
        /// and refreshes the labels.
        /// </summary>
        private void ChangeLocalization(int step)
        {
            int index = (GetCurrentLocalizationIndex() + step + LOCALIZATION_LIST.Length) % LOCALIZATION_LIST.Length;
            OptionsService.LocalizationId = LOCALIZATION_LIST[index];
            LoadLocalization(index);
            OnLocalizationChanged?.Invoke();
        }
    }
}
