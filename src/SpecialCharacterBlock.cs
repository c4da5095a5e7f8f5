/*
 * Pages through the ordered encounter characters one at a time; Initialize starts from the first.
 * A character not yet unlocked is drawn black behind a darkening layer, with the description for
 * its locked state. The arrow buttons are disabled at each end of the list, which keeps the index
 * within range for ScrollEncounterCharacter.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpecialCharacterBlock : MonoBehaviour
{
	/// <summary>
	/// The ordered list is fetched once when the component is created and reused on every render.
	/// </summary>
	private readonly List<EncounterCharacter> charactersList = EncounterCharacterMethods.GetOrderedCharactersList();

	[SerializeField]
	private Image characterImage;

	[SerializeField]
	private GameObject darkenLayer;

	[SerializeField]
	private TextMeshProUGUI description;

	[SerializeField]
	private Button prevCharacterButton;

	[SerializeField]
	private Button nextCharacterButton;

	private int currentEncounterCharacterIndex;

	public void Initialize()
	{
		currentEncounterCharacterIndex = 0;
		RenderCharacter();
	}

	private void RenderCharacter()
	{
		bool isUnlocked = GameManager.Instance.Game.UnlockedSpecialCharacters.Contains(charactersList[currentEncounterCharacterIndex]);
		darkenLayer.SetActive(!isUnlocked);
		characterImage.color = (isUnlocked ? Color.white : Color.black);
		characterImage.sprite = AssetBundleManager.Instance.GetRecurrentCharacterImage(EncounterCharacterMethods.GetSpriteName(charactersList[currentEncounterCharacterIndex]));
		description.text = EncounterCharacterMethods.GetDescription(charactersList[currentEncounterCharacterIndex], isUnlocked);
		prevCharacterButton.interactable = currentEncounterCharacterIndex > 0;
		// With four characters, for example, next is disabled at index 3 and previous at index 0.
		nextCharacterButton.interactable = currentEncounterCharacterIndex < charactersList.Count - 1;
	}

	public void ScrollEncounterCharacter(bool next)
	{
		// There is no bounds check here; the range depends on the arrow states that
		// RenderCharacter sets.
		currentEncounterCharacterIndex += (next ? 1 : (-1));
		RenderCharacter();
		SoundManager.Instance.PlayLeftRightArrowButtonSound();
	}
}
