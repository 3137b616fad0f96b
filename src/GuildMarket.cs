/*
 * Keeps a guild's list of item trades, each offering one item for another, found and removed by
 * unique id. Each entry's timestamp is parsed as a date string, or as milliseconds when that parse
 * fails.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class GuildMarket {
    public Action OnItemRemoved;

    public List<GuildMarketItem> Items = new List<GuildMarketItem>();

    public GuildMarket() {
    }

    public GuildMarketItem GetItem(string itemUID) {
        foreach (GuildMarketItem guildMarketItem in Items) {
            if (guildMarketItem.ItemUID == itemUID) {
                return guildMarketItem;
            }
        }

        return null;
    }

    public void RemoveItem(string itemUID) {
        GuildMarketItem itemToRemove = null;

        // When ids repeat, the last matching entry is the one removed; a missing id does nothing.
        foreach (GuildMarketItem guildMarketItem in Items) {
            if (guildMarketItem.ItemUID == itemUID) {
                itemToRemove = guildMarketItem;
            }
        }

        if (itemToRemove != null)
            Items.Remove(itemToRemove);
    }

    public class GuildMarketItem {
        public string ItemUID;
        public string GuildId;
        public string CreatorId;
        public string CreatorName;
        public DateTime Timestamp;
        public GameItems.GameItem ItemOffered;
        public GameItems.GameItem ItemRequested;

        /// <summary>
        /// The requested item comes before the offered one in the parameters, the reverse of the
        /// field order.
        /// </summary>
        public GuildMarketItem(string _itemUID, string _guildId, string _creatorId, string _creatorName, string _timestamp, GameItems.GameItem _itemRequested, GameItems.GameItem _itemOffered)
        {
            ItemUID = _itemUID;
            GuildId = _guildId;
            CreatorId = _creatorId;
            CreatorName = _creatorName;

            Debug.Log("_timestamp:" + _timestamp);
            try {
                // Parsed dates are converted to UTC; text that isn't a date, including null,
                // throws and goes to the milliseconds conversion in Utils instead.
                Timestamp = DateTime.Parse(_timestamp).ToUniversalTime();
            }
            catch (Exception) {
                Timestamp = Utils.GetUTCDateTimeFromMiliseconds(_timestamp);
            }

            ItemOffered = _itemOffered;
            ItemRequested = _itemRequested;
        }
    }
}
