/*
 * Confirms buying a new shop, with its rent cost shown as localized currency. On confirm,
 * Game.BuyShop returns whether the purchase reached a new rank, and the tablet shop section is
 * refreshed in either case.
 */
using System.Collections.Generic;
using Localization;
using UnityEngine;

public class BuyNewShopWindow : MonoBehaviour
{
    private TabletShopSection caller;
    private BaseShop shopToBuy;

    public void Initialize(TabletShopSection caller, BaseShop shop)
    {
        this.caller = caller;
        shopToBuy = shop;

        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            LocalizationManager.Instance.GetTextByKey("tabletShopUpgradeShop"),
            TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("uSureBuyNewShop"),
                new KeyValuePair<string, string>("shopCost", LocalizationManager.Instance.GetLocalizedStringForCurrency(shopToBuy.RentCost))),
            "BuyNewShop", false);

        SoundManager.Instance.PlayAlertSound();
    }

    public void BuyNewShop()
    {
        var isNewRank = GameManager.Instance.Game.BuyShop(shopToBuy);

        caller.UpdateShopAfterUpgrade();

        // A new rank shows a congratulations window with the level-up sound instead of closing.
        // Otherwise the window closes and the shop purchase sound plays.
        if (isNewRank)
        {
            GetComponentInParent<AllWindowsCanvas>().ShowGenericWindow(
                LocalizationManager.Instance.GetTextByKey("congratulations"),
                LocalizationManager.Instance.GetTextByKey("nextLevelReached"), false);
            SoundManager.Instance.PlayLevelUpSound();
        }
        else
        {
            GetComponentInParent<AllWindowsCanvas>().CloseButton();
            SoundManager.Instance.PlayBuyShopSound();
        }
    }
}
