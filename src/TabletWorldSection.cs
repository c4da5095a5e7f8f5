/*
 * Tablet page with two tabs: a list of active encounter effects and a special characters block.
 * Both tabs share one title, one entry list container and one empty-state text, so each tab sets
 * the selected button, clears the list and sets its own title and empty state. Initialize writes
 * the difficulty label, then opens the events tab without the tab sound.
 */
using System.Collections.Generic;
using System.Linq;
using Localization;
using TMPro;
using UnityEngine;

public class TabletWorldSection : MonoBehaviour
{
    [SerializeField] private GameObject ongoingEventEntryPrefab;
    [SerializeField] private GameObject specialCharacterBlock;
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private GameObject noEntriesText;
    [SerializeField] private Transform entryList;
    [SerializeField] private SelectableButton ongoingEventsButton;
    [SerializeField] private SelectableButton encounterCharactersButton;
    [SerializeField] private TextMeshProUGUI gameDifficultyText;

    public void Initialize()
    {
        gameDifficultyText.text =
            TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("difficulty")),
                DifficultyLevelMethods.GetName(GameManager.Instance.Game.Difficulty), false, true);

        OngoingEventsButton(false);
    }

    public void OngoingEventsButton(bool executeSound = true)
    {
        ongoingEventsButton.SetSelected(true);
        encounterCharactersButton.SetSelected(false);
        specialCharacterBlock.SetActive(false);
        title.text = LocalizationManager.Instance.GetTextByKey("worldOngoingEvents");

        ResetEntryList();

        // The empty-state text is set from the live collection before any entries are built.
        noEntriesText.SetActive(GameManager.Instance.Game.ActiveEncounterEffects.Count == 0);

        // A copied list is sorted, so the game's own collection keeps its order. Entries are
        // ordered by ascending Life; for example, lives 3, -1 and 1 come out as -1, 1, 3.
        List<EncounterEffect> effectList = GameManager.Instance.Game.ActiveEncounterEffects.ToList();
        effectList.Sort((a, b) => a.Life.CompareTo(b.Life));

        foreach (var effect in effectList)
        {
            GameObject ongoingEventEntryClone =
                Instantiate(ongoingEventEntryPrefab, entryList);
            TabletWorldSectionEntry ongoingEventEntry = ongoingEventEntryClone.GetComponent<TabletWorldSectionEntry>();
            ongoingEventEntry.Initialize(GetEntryType(effect.Life),
                EffectMethods.GetDescription(effect.Key, int.Parse(effect.Value), effect.Life));
        }

        if (executeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }

    private WorldSectionEntryType GetEntryType(int life)
    {
        // Life -1 marks a quest; any other value, including 0, is shown as an ongoing event.
        return life == -1 ? WorldSectionEntryType.QUEST : WorldSectionEntryType.ONGOING_EVENT;
    }

    public void EncounterCharactersButton()
    {
        ongoingEventsButton.SetSelected(false);
        encounterCharactersButton.SetSelected(true);

        ResetEntryList();
        
        specialCharacterBlock.SetActive(true);
        specialCharacterBlock.GetComponent<SpecialCharacterBlock>().Initialize();

        noEntriesText.SetActive(false);
        title.text = LocalizationManager.Instance.GetTextByKey("worldSpecialCharacters");

        SoundManager.Instance.PlayTabletButtonSound();
    }

    private void ResetEntryList()
    {
        // Unity's Destroy takes effect at the end of the frame, so the old children still exist
        // while new entries are created in the same call.
        foreach (Transform child in entryList.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
