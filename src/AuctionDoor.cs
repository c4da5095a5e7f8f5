using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One door of the item auction selection: it leads to its auction, or is locked and tells why
/// (already held, inventory full).
/// </summary>
public class AuctionDoor : MonoBehaviour
{
    [SerializeField] private Button doorButton;
    [SerializeField] private TextMeshProUGUI itemText;
    [SerializeField] private TextMeshProUGUI lockedText;

    private Customer auction;

    public void Initialize(Customer auction, bool canEnter, string lockedMessage)
    {
        this.auction = auction;

        itemText.text = this.auction.InventoryItem.Item.BaseItem.Name;
        lockedText.text = lockedMessage;
        doorButton.interactable = canEnter;
    }

    /// <summary>
    /// The door's OnClick; a locked door does nothing, as a disabled button in Unity.
    /// </summary>
    public void JoinButton()
    {
        if (!doorButton.interactable)
        {
            return;
        }

        GetComponentInParent<AuctionBuySelection>().JoinAuction(auction);
    }
}
