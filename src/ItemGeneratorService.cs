using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes new items: a rarity by fame level, a random base item of that rarity from the database, a production year in
/// its range, a random condition, a chance of a context and of a personality (each of a rarity by fame level, no
/// higher than the maximum asked) and a chance of being fake.
/// </summary>
public static class ItemGeneratorService
{
    private const float FAKE_PROBABILITY = 0.1f;
    private const float CONTEXT_PROBABILITY = 0.2f;
    private const float PERSONALITY_PROBABILITY = 0.1f;
    /// <summary>
    /// A fake modifier this low keeps any item from being fake.
    /// </summary>
    private const float NO_FAKE_MODIFIER = -1f;

    /// <summary>
    /// fakeModifier is added to the chance of a fake (the MOD_FAKES encounter effects).
    /// </summary>
    public static Item GenerateNewItem(FameLevel fameLevel, float fakeModifier = 0f)
    {
        return GenerateItemOfMinAndMaxRarity(fameLevel, fakeModifier, null, null, null);
    }

    public static Item GenerateNewFakeItem(FameLevel fameLevel)
    {
        return GenerateNewItem(fameLevel, 1f);
    }

    /// <summary>
    /// Auction lots are never below the auction's minimum rarity.
    /// </summary>
    public static Item GenerateNewAuctionItem(FameLevel fameLevel, AuctionType auctionType)
    {
        return GenerateItemOfMinAndMaxRarity(fameLevel, 0f, auctionType.GetMinimumItemRarity(), null, null);
    }

    /// <summary>
    /// The starting reward: a genuine RARE item.
    /// </summary>
    public static Item GeneratePremiumRewardStartingItem()
    {
        return GenerateItemOfMinAndMaxRarity(FameLevel.NOVICE, NO_FAKE_MODIFIER, Rarity.RARE, Rarity.RARE, null);
    }

    /// <summary>
    /// As many genuine items as the difficulty gives (6, 5, 4), at the first fame level.
    /// </summary>
    public static IEnumerable<Item> GenerateStartingItems(DifficultyLevel difficultyLevel)
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < difficultyLevel.GetStartingNumberOfItems(); i++)
        {
            items.Add(GenerateNewItem(FameLevel.NOVICE, NO_FAKE_MODIFIER));
        }
        return items;
    }

    /// <summary>
    /// A null bound leaves that side open. With forcedBaseItem the base item is that one and the rarity bounds only
    /// limit the special features. Returns null (logged) when the database has no base item of the rarity.
    /// </summary>
    public static Item GenerateItemOfMinAndMaxRarity(FameLevel fameLevel, float fakeModifier, Rarity? minimumRarity, Rarity? maximumRarity, BaseItem forcedBaseItem)
    {
        BaseItem baseItem = forcedBaseItem ?? DatabaseManager.Instance.DataService.GetRandomBaseItemOfRarity(RarityGeneratorService.GenerateItemRarity(fameLevel, minimumRarity, maximumRarity));
        if (baseItem == null)
        {
            return null;
        }

        Item item = new Item();
        item.BaseItem = baseItem;
        item.ProductionYear = Random.Range(baseItem.YearMin, baseItem.YearMax + 1);
        item.ItemCondition = (ItemCondition)Random.Range(0, (int)ItemCondition.VERY_GOOD + 1);
        if (Utils.ProbabilityCheck(CONTEXT_PROBABILITY))
        {
            item.Context = DatabaseManager.Instance.DataService.GetRandomContextOfRarity(RarityGeneratorService.GenerateSpecialFeatureRarity(fameLevel, null, maximumRarity), item.ProductionYear, item.ProductionYear);
        }
        if (Utils.ProbabilityCheck(PERSONALITY_PROBABILITY))
        {
            item.Personality = DatabaseManager.Instance.DataService.GetRandomPersonalityOfRarity(RarityGeneratorService.GenerateSpecialFeatureRarity(fameLevel, null, maximumRarity), item.ProductionYear);
        }
        item.Fake = Utils.ProbabilityCheck(FAKE_PROBABILITY + fakeModifier);
        return item;
    }
}
