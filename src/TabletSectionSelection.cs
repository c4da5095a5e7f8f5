/*
 * Tablet home menu. Initialize fills in the player's portrait, nickname and fame level name, along
 * with filled-versus-total counts for employee slots and inventory slots. Each section button
 * plays the tablet click and asks the parent TabletCanvas to change state with a string trigger,
 * except the Items button, which calls InitializeItemsSection instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TabletSectionSelection : MonoBehaviour
{
    [SerializeField] private Image avatarPortrait;
    [SerializeField] private TextMeshProUGUI playerName;
    [SerializeField] private TextMeshProUGUI playerLevel;
    [SerializeField] private TextMeshProUGUI employeesNumber;
    [SerializeField] private TextMeshProUGUI itemsNumber;

    public void Initialize()
    {
        avatarPortrait.sprite = AssetBundleManager.Instance.GetAvatarPortraitImage(GameManager.Instance.Game.Player.AvatarId);
        playerName.text = GameManager.Instance.Game.Player.Nickname;
        playerLevel.text = FameLevelMethods.GetName(GameManager.Instance.Game.FameLevel);
        // TextService formats both counts from the filled and total slot numbers.
        employeesNumber.text = TextService.GetActualValueOnTotalValue(GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots, GameManager.Instance.Game.Shop.NumberOfTotalEmployeeSlots);
        itemsNumber.text = TextService.GetActualValueOnTotalValue(GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots, GameManager.Instance.Game.Shop.NumberOfTotalInventorySlots);
    }

    public void PlayerSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        // TabletCanvas is looked up among the parent objects on every click.
        GetComponentInParent<TabletCanvas>().StateChange("goPlayer");
    }

    public void EmployeesSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        GetComponentInParent<TabletCanvas>().StateChange("goEmployees");
    }

    public void ItemsSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        // The items section is opened through its own TabletCanvas method, not a state string.
        GetComponentInParent<TabletCanvas>().InitializeItemsSection();
    }

    public void ShopSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        GetComponentInParent<TabletCanvas>().StateChange("goShop");
    }

    public void StatisticsSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        GetComponentInParent<TabletCanvas>().StateChange("goStatistics");
    }

    public void WorldSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        GetComponentInParent<TabletCanvas>().StateChange("goWorld");
    }
}
