using TMPro;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// Sits on a label and sets its text from a localization key, when enabled and again on each
    /// language change.
    /// </summary>
    public class UILocalization : MonoBehaviour
    {
        [SerializeField] private string key;

        private void OnEnable()
        {
            Refresh();
            LocalizationManager.Instance.OnLocalizationChanged += Refresh;
        }

        private void OnDisable()
        {
            if (LocalizationManager.Instance != null)
                LocalizationManager.Instance.OnLocalizationChanged -= Refresh;
        }

        private void Refresh()
        {
            GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetTextByKey(this.key);
        }
    }
}
