/*
 * Shows the player's cash after its currency symbol, formatted by the localization manager. It
 * listens to OnChangeCash only while enabled. Each change plays the cash sound and rereads the
 * full Game.Cash total rather than applying the passed difference.
 */
using Localization;
using TMPro;
using UnityEngine;

public class ShopCash : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI cashCurrency;
    [SerializeField] private TextMeshProUGUI cashText;

    // Start is called before the first frame update
    private void Start()
    {
        cashCurrency.text = TextService.GetCurrencyCharacter();
        ShowCash();
    }

    private void OnEnable()
    {
        GameManager.Instance.Game.OnChangeCash += InventoryCashUpdater;
    }

    private void OnDisable()
    {
        GameManager.Instance.Game.OnChangeCash -= InventoryCashUpdater;
    }

    private void InventoryCashUpdater(long difference)
    {
        SoundManager.Instance.PlayCashSound();
        ShowCash();
    }

    private void ShowCash()
    {
        cashText.text = LocalizationManager.Instance.GetLocalizedStringForNumber(GameManager.Instance.Game.Cash);
    }
}
