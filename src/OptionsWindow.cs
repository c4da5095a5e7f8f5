/*
 * Drives the options dialog: volume regulators, language and currency pickers, screen mode, and
 * the main-menu, quit and continue buttons. Which controls appear depends on the active scene.
 * Language, currency and screen mode show only in the main menu scene, and screen mode also needs
 * a Windows 64 platform or target. The main-menu button shows only outside that scene. Changing
 * the language reruns ButtonsInitialize so the button labels pick up the new localization.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionsWindow : MonoBehaviour
{
    [SerializeField] private VolumeRegulator fxVolumeRegulator;
    [SerializeField] private VolumeRegulator musicVolumeRegulator;
    [SerializeField] private GameObject languageSelector;
    [SerializeField] private GameObject currencySelector;
    [SerializeField] private ScreenMode screenModeSelector;
    [SerializeField] private ChoiceButton mainMenuButton;
    [SerializeField] private ChoiceButton quitButton;
    [SerializeField] private ChoiceButton cancelButton;

    public void Initialize()
    {
        fxVolumeRegulator.Initialize(VolumeType.FX, OptionsService.EffectsVolume);
        musicVolumeRegulator.Initialize(VolumeType.MUSIC, OptionsService.MusicVolume);
        languageSelector.SetActive(IsCurrentlyMainMenu());
        currencySelector.SetActive(IsCurrentlyMainMenu());

        // activeSelf reflects the SetActive call just above, so the currency symbol is written
        // only when the selector is visible.
        if (currencySelector.activeSelf)
        {
            currencySelector.GetComponentInChildren<TextMeshProUGUI>().text = TextService.GetCurrencyCharacter();
        }

        if (IsCurrentlyMainMenu() && Utils.IsWindows64PlatformOrTarget())
        {
            screenModeSelector.gameObject.SetActive(true);
            screenModeSelector.Initialize();
        }
        else
        {
            screenModeSelector.gameObject.SetActive(false);
        }

        ButtonsInitialize();
        mainMenuButton.gameObject.SetActive(!IsCurrentlyMainMenu());

        SoundManager.Instance.PlayPopupSound();
    }

    private bool IsCurrentlyMainMenu()
    {
        // Compares the active scene's name with the enum member's name, so the scene must be named
        // exactly like AA_MainMenu.
        return SceneManager.GetActiveScene().name == LevelManager.SceneNames.AA_MainMenu.ToString();
    }

    private void ButtonsInitialize()
    {
        mainMenuButton.Initialize(LocalizationManager.Instance.GetTextByKey("mainMenu"), "MainMenuButton");
        // Going by the argument order GenericWindow uses, the quit button is not special, is
        // interactable and has its press sound turned off.
        quitButton.Initialize(LocalizationManager.Instance.GetTextByKey("quitGame"), "QuitButton", null, false, true,
            false);
        cancelButton.Initialize(LocalizationManager.Instance.GetTextByKey("continue"), "CloseButton");
    }

    public void QuitButton()
    {
        AllWindowsCanvas.Instance.ShowQuitWindow();
    }

    public void MainMenuButton()
    {
        // The window is closed before the main menu load begins.
        AllWindowsCanvas.Instance.CloseButton();
        LevelManager.Instance.LoadMainMenu();
    }

    public void ChangeLanguageButton(bool next)
    {
        if (next)
        {
            LocalizationManager.Instance.SetNextLocalization();
        }
        else
        {
            LocalizationManager.Instance.SetPrevLocalization();
        }

        ButtonsInitialize();
        SoundManager.Instance.PlayChoiceButtonSound();
    }

    public void ChangeCurrencyButton(bool next)
    {
        int currentCurrencySelection = OptionsService.CurrencyId;
        // The prefix operators change the local before it is assigned back, so the result is the
        // stored id plus or minus one.
        currentCurrencySelection = next ? ++currentCurrencySelection : --currentCurrencySelection;

        // Wraps at both ends. With 4 currencies, stepping back from 0 gives 3 and stepping forward
        // from 3 gives 0.
        if (currentCurrencySelection < 0)
        {
            currentCurrencySelection = TextService.CURRENCY_LIST.Length - 1;
        } else if (currentCurrencySelection >= TextService.CURRENCY_LIST.Length)
        {
            currentCurrencySelection = 0;
        }

        OptionsService.CurrencyId = currentCurrencySelection;
        currencySelector.GetComponentInChildren<TextMeshProUGUI>().text = TextService.GetCurrencyCharacter();
        SoundManager.Instance.PlayChoiceButtonSound();
    }
}
