using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A labelled button that calls its action by method name on the window (or canvas) above it, so
/// private handlers are reached too; "CloseButton" falls through to AllWindowsCanvas when the
/// window has none. The payload, when there is one, is passed as the message argument.
/// </summary>
public class ChoiceButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private Button button;
    [SerializeField] private GameObject specialChoiceIcon;

    private string methodName;
    private object payload;
    private bool playSound;

    public void Initialize(string label, string methodName, object payload = null, bool isSpecialChoice = false,
        bool interactable = true, bool playSound = true)
    {
        this.label.text = label;
        this.methodName = methodName;
        this.payload = payload;
        this.playSound = playSound;
        this.button.interactable = interactable;
        this.specialChoiceIcon.SetActive(isSpecialChoice);
    }

    /// <summary>
    /// The button's OnClick. A disabled or hidden button does nothing, as in Unity.
    /// </summary>
    public void ClickButton()
    {
        if (!this.button.interactable || !this.gameObject.activeInHierarchy)
        {
            return;
        }

        if (this.playSound)
        {
            SoundManager.Instance.PlayChoiceButtonSound();
        }

        SendMessageUpwards(this.methodName, this.payload, SendMessageOptions.DontRequireReceiver);
    }
}
