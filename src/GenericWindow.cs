/*
 * Reusable dialog body filled in by most windows here: a title, a description and one or two
 * ChoiceButtons in a grid. Callers pass the OK action as a method-name string that is handed to
 * ChoiceButton.Initialize. The Cancel button of an OK/Cancel window is bound to "CloseButton" in
 * every case.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericWindow : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private TextMeshProUGUI description;

    // Cambiare con un array se si vuole realizzare una molteplicitá di bottoni
    [SerializeField] private GridLayoutGroup buttonsBlock;
    [SerializeField] private GameObject button1;
    [SerializeField] private GameObject button2;

    public void InitializeOkWindow(string title, string description, string closeMethodName = "CloseButton",
        bool executeSoundOnOkButtonPressed = true)
    {
        InitializeTextElements(title, description);
        // The grid column count matches the number of visible buttons: a lone OK takes one column,
        // while OK and Cancel sit side by side in two.
        buttonsBlock.constraintCount = 1;
        SetWindowButton(button1, LocalizationManager.Instance.GetTextByKey("ok"), closeMethodName, false, true,
            executeSoundOnOkButtonPressed);
        // The second button is hidden here and SetWindowButton reactivates it, so either
        // initializer can follow the other on the same window.
        HideButton(button2);
    }

    public void InitializeOkCancelWindow(string title, string description, string okMethodName,
        bool executeSoundOnOkButtonPressed = true, bool okButtonInteractable = true, string okButtonLabelText = null)
    {
        InitializeTextElements(title, description);
        buttonsBlock.constraintCount = 2;

        // A null or empty label falls back to the localized ok text, so callers pass a label only
        // when they want a custom one such as join.
        if (string.IsNullOrEmpty(okButtonLabelText))
        {
            okButtonLabelText = LocalizationManager.Instance.GetTextByKey("ok");    
        }

        SetWindowButton(button1, okButtonLabelText, okMethodName, false,
            okButtonInteractable, executeSoundOnOkButtonPressed);
        // Cancel keeps every default: not special, interactable, and with its press sound.
        SetWindowButton(button2, LocalizationManager.Instance.GetTextByKey("cancel"), "CloseButton");
    }

    private void SetWindowButton(GameObject button, string buttonText, string buttonEffectMethodName,
        bool isSpecialChoice = false, bool isInteractable = true, bool executeSoundOnPressed = true)
    {
        // The button is activated first, so one hidden by an earlier OK-only setup shows again.
        button.SetActive(true);
        button.GetComponent<ChoiceButton>().Initialize(buttonText, buttonEffectMethodName, null, isSpecialChoice,
            isInteractable, executeSoundOnPressed);
    }

    private void HideButton(GameObject button)
    {
        button.SetActive(false);
    }

    private void InitializeTextElements(string title, string description)
    {
        SetTitle(title);
        SetDescription(description);
    }

    private void SetTitle(string text)
    {
        title.text = text;
    }

    private void SetDescription(string text)
    {
        this.description.text = text;
    }

    /// <summary>
    /// Closes through the parent AllWindowsCanvas without calling any action method on the owning
    /// window.
    /// </summary>
    public void CloseByKey()
    {
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
