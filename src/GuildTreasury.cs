/*
 * Holds a guild's treasury items and its history, where each entry records who sent which item
 * and, for each recipient id, a count.
 */
using System;
using System.Collections.Generic;

public class GuildTreasury{
    public GameItems TreasuryItems = new GameItems();
    public List<GuildTreasuryHistoryEntry> TreasuryHistoryEntries = new List<GuildTreasuryHistoryEntry>();

    public class GuildTreasuryHistoryEntry {
        public string GuildId;
        public string SenderId;
        public string ItemId;
        public string SenderName;
        public DateTime Timestamp;
        /// <summary>
        /// Starts empty; the constructor doesn't fill it.
        /// </summary>
        public Dictionary<string, int> Recipients = new Dictionary<string, int>();

        public GuildTreasuryHistoryEntry(string _guildId, string _senderId, string _senderName, string _itemId, string _timestamp)
        {
            GuildId = _guildId;
            ItemId = _itemId;
            SenderId = _senderId;
            SenderName = _senderName;

            try
            {
                // A date string is converted to UTC; anything DateTime.Parse rejects, including
                // null, is handed to Utils as milliseconds instead.
                Timestamp = DateTime.Parse(_timestamp).ToUniversalTime();
            }
            catch (Exception)
            {
                Timestamp = Utils.GetUTCDateTimeFromMiliseconds(_timestamp);
            }
        }
    }
}
