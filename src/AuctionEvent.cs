using System;
using UnityEngine;

/// <summary>
/// An auction announced in the newspaper; SELL auctions have -1 items.
/// </summary>
[Serializable]
public class AuctionEvent
{
    [SerializeField] private AuctionType auctionType;
    [SerializeField] private int itemsNumber;

    public AuctionType AuctionType { get => this.auctionType; set => this.auctionType = value; }
    public int ItemsNumber { get => this.itemsNumber; set => this.itemsNumber = value; }
}
