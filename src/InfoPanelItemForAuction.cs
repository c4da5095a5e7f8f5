/// <summary>
/// Auction variant of the item info panel, and the checks in ShowButtons run in order: a fake item
/// or one whose final rarity is below the sell-auction minimum gets a disabled button with the
/// requisitesNotMet text. An item with a task gets a disabled button with the unavailable text. Any
/// other item gets an enabled sell button. A fake item that also has a task therefore shows the
/// requisitesNotMet text. Pressing the button plays a sound and starts a fade with this panel's
/// GameObject. ExecuteAfterFade builds an auction buyer from the item, fame level, difficulty, shop
/// and encounter price modifier, gives it to the AuctionCanvas, and closes the tablet.
/// </summary>
public class InfoPanelItemForAuction : ItemInfoPanel
{
	[UnityEngine.SerializeField]
	private TabletButton sellOnAuctionButton;

	public override void ShowButtons()
	{
		if (CurrentItem.IdentifiedAsFake || CurrentItem.Item.FinalRarity < AuctionTypeMethods.GetMinimumItemRarity(AuctionType.SELL))
		{
			sellOnAuctionButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("requisitesNotMet"), isEnabled: false);
		}
		else if (CurrentItem.HasTask)
		{
			sellOnAuctionButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("unavailable"), isEnabled: false);
		}
		else
		{
			sellOnAuctionButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("startDayAdTitleAuctionSell"), isEnabled: true);
		}
	}

	public void SellOnAuctionButton()
	{
		SoundManager.Instance.PlayTabletButtonSound();
		FaderCanvas.Instance.Fade(base.gameObject);
	}

	private void ExecuteAfterFade()
	{
		UnityEngine.Object.FindObjectOfType<AuctionCanvas>().ReadyToStartAuctionSell(GenerateCustomerForAuctionSell());
		GetComponentInParent<TabletCanvas>().CloseTablet();
	}

	private Customer GenerateCustomerForAuctionSell()
	{
		return CustomerGeneratorService.GenerateAuctionBuyerCustomer(CurrentItem, GameManager.Instance.Game.FameLevel, GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.Shop, GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());
	}
}
