using System;
using UnityEngine;

public enum AuctionType
{
    BUY,
    STORAGE,
    SELL
}
public static class AuctionTypeMethods
{
    /// <summary>
    /// Buy auctions are open to everyone; storage and sell auctions need a known name.
    /// </summary>
    public static FameLevel GetFameLevelNeededByAuctionType(this AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY: return FameLevel.NOVICE;
            case AuctionType.STORAGE: return FameLevel.APPRENTICE;
            case AuctionType.SELL: return FameLevel.REGULAR;
        }
        throw new UnityException("AuctionType " + auctionType + " unknown!");
    }

    /// <summary>
    /// Only sell auctions refuse items below RARE.
    /// </summary>
    public static Rarity GetMinimumItemRarity(this AuctionType auctionType)
    {
        return auctionType == AuctionType.SELL ? Rarity.RARE : Rarity.COMMON;
    }

    public static bool IsFameLevelEnoughForAuction(this AuctionType auctionType, FameLevel fameLevel)
    {
        return fameLevel >= GetFameLevelNeededByAuctionType(auctionType);
    }
}
