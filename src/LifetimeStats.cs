using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player keeps across games (saved by SaveService on its own): the base items ever owned, which the item
/// catalogue shows as unlocked.
/// </summary>
[Serializable]
public class LifetimeStats
{
    [SerializeField] private List<int> unlockedBaseItemIds = new List<int>();

    public bool IsBaseItemUnlocked(int baseItemId)
    {
        return this.unlockedBaseItemIds.Contains(baseItemId);
    }

    /// <summary>
    /// Called by Shop.AddInventoryItem for every item that enters a shop.
    /// </summary>
    public void UnlockBaseItem(int baseItemId)
    {
        if (!IsBaseItemUnlocked(baseItemId))
            this.unlockedBaseItemIds.Add(baseItemId);
    }

    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }
}
