using Localization;
using TMPro;
using UnityEngine;

/// <summary>
/// The fullscreen / windowed selector of the options window.
/// </summary>
public class ScreenMode : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI screenModeLabel;

    public void Initialize()
    {
        ShowScreenMode(Screen.fullScreen);
    }

    public void ChangeScreenModeButton()
    {
        // Unity applies the new mode at the end of the frame, so the label follows the value set
        // rather than the one read back.
        bool fullScreen = !Screen.fullScreen;
        Screen.fullScreen = fullScreen;
        ShowScreenMode(fullScreen);
        SoundManager.Instance.PlayChoiceButtonSound();
    }

    private void ShowScreenMode(bool fullScreen)
    {
        screenModeLabel.text = LocalizationManager.Instance.GetTextByKey(fullScreen ? "screenModeFullscreen" : "screenModeWindowed");
    }
}
