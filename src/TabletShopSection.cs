/*
 * Shop screen with three tabs: the current shop, the next shop to upgrade to, and a browser over
 * every shop in allShopsIDList. Each tab method sets the three tab selections and the visibility
 * of the arrows and the buy button, then fills in the image, name and description. The shop order
 * comes from the database list loaded in Start. The owned shop's position in that list sets the
 * browser's starting index, decides which shops are locked, and decides whether upgrading is
 * possible. Buying opens a window that receives this section, and UpdateShopAfterUpgrade notifies
 * the parent TabletCanvas before going back to the current tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class TabletShopSection : MonoBehaviour
{
    [SerializeField] private Image shopImage;
    [SerializeField] private TextMeshProUGUI shopName;
    [SerializeField] private TextMeshProUGUI shopDescription;
    [SerializeField] private SelectableButton currentShopButton;
    [SerializeField] private SelectableButton upgradeShopButton;
    [SerializeField] private SelectableButton allShopsButton;
    [SerializeField] private TabletButton buyNextShopButton;
    [SerializeField] private GameObject prevShopButton;
    [SerializeField] private GameObject nextShopButton;
    [SerializeField] private GameObject lockedBackground;

    /// <summary>
    /// Shop ids in the order the database returns them; the browser works with indexes into this
    /// list. It is filled in Start, so the tab methods depend on Start having run.
    /// </summary>
    private List<int> allShopsIDList;
    /// <summary>
    /// Index in allShopsIDList that the browser is showing; ChangeShop steps from it.
    /// </summary>
    private int currentShopIndex;

        private void Start()
        {
            allShopsIDList = DatabaseManager.Instance.DataService.GetAllShopsIDOrderedList();
        }
        
        public void Initialize()
        {
            // No click sound when the section is opened from code.
            CurrentShopButton(false);
        }
        
        public void CurrentShopButton(bool executeSound = true)
        {
            currentShopButton.SetSelected(true);
            upgradeShopButton.SetSelected(false);
            allShopsButton.SetSelected(false);
            // Updates the upgrade tab's enabled state and label according to whether the owned
            // shop is the last one.
            SetUpgradeShopButton();
            
            prevShopButton.SetActive(false);
            nextShopButton.SetActive(false);
            

            buyNextShopButton.gameObject.SetActive(false);
            lockedBackground.SetActive(false);

            shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(GameManager.Instance.Game.Shop.BaseShop.SpriteName);
            shopName.text = GameManager.Instance.Game.Shop.BaseShop.Name;
            // Passes null as the comparison shop, whereas the other tabs pass the owned shop.
            shopDescription.text = GameManager.Instance.Game.Shop.BaseShop.GetFullDescription(null);

            if (executeSound) SoundManager.Instance.PlayTabletButtonSound();
        }

        public void UpgradeShopButton()
        {
            // The shop after the owned one; it supplies the image, name, price, and a description
            // compared against the owned shop.
            BaseShop nextShop = DatabaseManager.Instance.DataService.GetNextBaseShop(GameManager.Instance.Game.Shop.BaseShop);
            
            currentShopButton.SetSelected(false);
            upgradeShopButton.SetSelected(true);
            allShopsButton.SetSelected(false);

            prevShopButton.SetActive(false);
            nextShopButton.SetActive(false);


            buyNextShopButton.gameObject.SetActive(true);

            // Buying is offered only during the StartDay phase, and the button is enabled only if
            // cash covers the next shop's rent cost; in other phases the button shows a
            // morning-only label and is disabled.
            if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
            {
                buyNextShopButton.Initialize(TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("buy"))
                    ,LocalizationManager.Instance.GetLocalizedStringForCurrency(nextShop.RentCost)), GameManager.Instance.Game.Cash >= nextShop.RentCost);
            }
            else
            {
                buyNextShopButton.Initialize(LocalizationManager.Instance.GetTextByKey("availableAtMorning"),false);
            }

            lockedBackground.SetActive(false);

            shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(nextShop.SpriteName);
            shopName.text = nextShop.Name;
            shopDescription.text = nextShop.GetFullDescription(GameManager.Instance.Game.Shop.BaseShop);
            
            SoundManager.Instance.PlayTabletButtonSound();
        }

        public void AllShopsButton()
        {
            // -1 makes the browser start at the owned shop.
            AllShops(-1);
        }

        public void BuyNewShop()
        {
            AllWindowsCanvas.Instance.ShowBuyNewShopWindow(this, DatabaseManager.Instance.DataService.GetNextBaseShop(GameManager.Instance.Game.Shop.BaseShop));
        }

        public void UpdateShopAfterUpgrade()
        {
            GetComponentInParent<TabletCanvas>().ShopUpgraded();
            // Redraws the current tab for the new shop without a click sound.
            CurrentShopButton(false);
        }

        public void AllShops(int currentShopIndex=-1, bool executeSound=true)
        {
            // -1 means use the owned shop's index; any other value is used as the index to show.
            this.currentShopIndex = (currentShopIndex == -1) ? GetCurrentlyOwnedShopIndex() : currentShopIndex;

            currentShopButton.SetSelected(false);
            upgradeShopButton.SetSelected(false);
            allShopsButton.SetSelected(true);
            SetUpgradeShopButton();

            prevShopButton.SetActive(true);
            nextShopButton.SetActive(true);

            // The arrows disable at the ends of the list: index 0 has no previous shop and Count-1
            // has no next shop.
            prevShopButton.GetComponent<Button>().interactable = this.currentShopIndex > 0;
            nextShopButton.GetComponent<Button>().interactable = this.currentShopIndex < allShopsIDList.Count - 1;

            buyNextShopButton.gameObject.SetActive(false);

            BaseShop shop = DatabaseManager.Instance.DataService.GetBaseShop(allShopsIDList[this.currentShopIndex]);

            // Shops up to one past the owned shop are shown in full. For example, when index 2 is
            // owned, index 3 is shown normally and index 4 gets the locked background and its
            // district description.
            if (this.currentShopIndex <= GetCurrentlyOwnedShopIndex()+1)
            {
                lockedBackground.SetActive(false);
                shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(shop.SpriteName);
                shopName.text = shop.Name;
                shopDescription.text = shop.GetFullDescription(GameManager.Instance.Game.Shop.BaseShop);
            }
            else
            {
                lockedBackground.SetActive(true);
                shopName.text = shop.Name;
                shopDescription.text = DistrictMethods.GetDescription(shop.District);
            }

            if (executeSound) SoundManager.Instance.PlayTabletButtonSound();
        }

        private int GetCurrentlyOwnedShopIndex()
        {
            // Returns -1 if the owned shop's id is not in the list.
            return allShopsIDList.FindIndex(x => x == GameManager.Instance.Game.Shop.BaseShop.Id);
        }

        public void ChangeShop(bool increment)
        {
            // Keeps the step within 0 to Count-1 and passes executeSound as false, so only the
            // arrow sound plays.
            AllShops((Mathf.Clamp((increment ? currentShopIndex+1 : currentShopIndex-1),0,allShopsIDList.Count-1)), false);
            SoundManager.Instance.PlayLeftRightArrowButtonSound();
        }

        private void SetUpgradeShopButton()
        {
            upgradeShopButton.GetComponent<TabletButton>().SetEnabled(!IsLastShop());
            upgradeShopButton.GetComponentInChildren<TextMeshProUGUI>().text = TextService.GetUpgradeShopButtonText(IsLastShop());
        }

        private bool IsLastShop()
        {
            // True when the owned shop is at the end of the ordered list.
            return GetCurrentlyOwnedShopIndex() == allShopsIDList.Count - 1;
        }
}
