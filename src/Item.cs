using System;
using UnityEngine;

/// <summary>
/// One copy of a BaseItem: its production year, condition, optional special features (context and personality),
/// whether it is fake and whether an expert found a treasure in it. A fake passes for the real thing, so its price is
/// the same.
/// </summary>
[Serializable]
public class Item
{
    /// <summary>
    /// Each special feature adds this share of the price per rarity step, counting COMMON as one: a COMMON context
    /// gives +50%, a RARE one +150%.
    /// </summary>
    private const double FEATURE_PRICE_MODIFIER_PER_RARITY = 0.5;
    private const double TREASURE_PRICE_MODIFIER = 2;

    [SerializeField] private BaseItem baseItem;
    [SerializeField] private int productionYear;
    [SerializeField] private ItemCondition itemCondition;
    [SerializeField] private ItemContext context;
    [SerializeField] private ItemPersonality personality;
    [SerializeField] private bool fake;
    [SerializeField] private bool treasure;
    [SerializeField] private long forcedPrice;

    public BaseItem BaseItem { get => this.baseItem; set => this.baseItem = value; }
    public int ProductionYear { get => this.productionYear; set => this.productionYear = value; }
    public ItemCondition ItemCondition { get => this.itemCondition; set => this.itemCondition = value; }
    public ItemContext Context { get => this.context; set => this.context = value; }
    public ItemPersonality Personality { get => this.personality; set => this.personality = value; }
    public bool Fake { get => this.fake; set => this.fake = value; }
    public bool Treasure { get => this.treasure; set => this.treasure = value; }
    /// <summary>
    /// A non-zero value replaces the computed FinalPrice.
    /// </summary>
    public long ForcedPrice { get => this.forcedPrice; set => this.forcedPrice = value; }

    /// <summary>
    /// A loaded save restores a missing feature as an empty object, so a feature counts only with an id.
    /// </summary>
    public bool HasContext => this.context != null && this.context.Id != 0;
    public bool HasPersonality => this.personality != null && this.personality.Id != 0;

    /// <summary>
    /// The highest rarity among the base item and its special features.
    /// </summary>
    public Rarity FinalRarity
    {
        get
        {
            Rarity rarity = this.baseItem.Rarity;
            if (this.HasContext && this.context.Rarity > rarity)
                rarity = this.context.Rarity;
            if (this.HasPersonality && this.personality.Rarity > rarity)
                rarity = this.personality.Rarity;
            return rarity;
        }
    }

    /// <summary>
    /// The rarity's base price, doubled linearly from the newest to the oldest year of the base item's range, times
    /// the condition modifier, times each special feature's modifier, doubled by a treasure. Example: a COMMON item
    /// (100) from the middle of its range in GOOD condition gives 100 * 1.5 * 0.75 = 113 (rounded).
    /// </summary>
    public long FinalPrice
    {
        get
        {
            if (this.forcedPrice != 0)
                return this.forcedPrice;

            double price = this.baseItem.Rarity.GetBasePrice();
            if (this.baseItem.YearMax > this.baseItem.YearMin)
                price *= 1 + (double)(this.baseItem.YearMax - this.productionYear) / (this.baseItem.YearMax - this.baseItem.YearMin);
            price *= this.itemCondition.GetPriceModifier();
            if (this.HasContext)
                price *= 1 + FEATURE_PRICE_MODIFIER_PER_RARITY * ((int)this.context.Rarity + 1);
            if (this.HasPersonality)
                price *= 1 + FEATURE_PRICE_MODIFIER_PER_RARITY * ((int)this.personality.Rarity + 1);
            if (this.treasure)
                price *= TREASURE_PRICE_MODIFIER;
            return (long)Math.Round(price, MidpointRounding.AwayFromZero);
        }
    }

    public override string ToString()
    {
        return string.Format("[Item: BaseItem={0}, ProductionYear={1}, ItemCondition={2}, Context={3}, Personality={4}, Fake={5}, Treasure={6}, FinalRarity={7}, FinalPrice={8}]",
            this.baseItem, this.productionYear, this.itemCondition, this.HasContext ? this.context.ToString() : "-", this.HasPersonality ? this.personality.ToString() : "-", this.fake, this.treasure, this.FinalRarity, this.FinalPrice);
    }
}
