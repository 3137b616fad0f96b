/*
 * Keeps the player's inbox in two lists, reward items and guild messages, each entry identified by
 * a UID string. InboxItem wraps a GameItem built from an item id, a count and a rarity, and
 * MessageItem parses its message type from a string. Lookup and removal scan the lists by UID, and
 * each successful removal lowers the shared message count label in ImmortalUIManager, so items and
 * messages feed one counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerInbox {

    public List<InboxItem> InboxItems = new List<InboxItem>();

    public List<MessageItem> MessagesItems = new List<MessageItem>();

    public bool IsInboxDirty = false;

    public Action OnItemRemoved;

    /// <summary>
    /// Message type names are matched by Enum.Parse in MessageItem, so incoming strings must equal
    /// these names exactly.
    /// </summary>
    public enum MESSAGE_TYPE
    {
        GUILD_PROMOTION,
        GUILD_DEMOTION,
        GUILD_INVITATION,
        GUILD_APPLY_TO_JOIN,
        GUILD_APPLY_TO_JOIN_ACCEPTED,
        NONE
    }

    public class InboxItem
    {
        public string ItemUID;

        public string Who;

        public string WhoId;

        public DateTime When;

        public int Rarity = 0;  //Urcuje barvu

        public string Description;

        public string Title;

        public bool DisplaySendBack = false;

        public GameItems.GameItem GameItem;

        /// <summary>
        /// A null rarity becomes 0 and a null send-back flag becomes false; the rarity is resolved
        /// first because it is passed on to the GameItem.
        /// </summary>
        public InboxItem(string _itemUID
            , string _itemId
            , int _count
            , int? _rarity
            , string _who
            , string _whoId
            , DateTime _when
            , string _description
            , string _title
            ,bool? _displaySendBack
            )
        {
            if (_rarity != null)
            {
                this.Rarity = _rarity.Value;
            }
            else
            {
                this.Rarity = 0;
            }

            if (_displaySendBack != null)
            {
                this.DisplaySendBack = _displaySendBack.Value;
            }
            else
            {
                this.DisplaySendBack = false;
            }

            // The wrapped GameItem gets the resolved rarity, so it and the Rarity field always
            // agree after construction.
            this.GameItem = new GameItems.GameItem(_itemId
                , _count
                , this.Rarity);
            this.ItemUID = _itemUID;
            this.Who = _who;
            this.WhoId = _whoId;
            this.When = _when;
            this.Description = _description;
            this.Title = _title;
        }
    }

    public class MessageItem
    {
        public string ItemUID;

        public MESSAGE_TYPE MessageType;

        public string GuildId;

        public string PromotionFrom;

        public string PromotionTo;

        public string Who;

        public string WhoId;

        public string Message;

        public DateTime When;

        public MessageItem(string _itemUID
            , string _messageType
            , string _who
            , string _whoId
            , DateTime _when
            , string _guildId,
            string _promotionFrom,
            string _promotionTo,
            string _message)
        {
            // Enum.Parse throws on a null or unknown type string, so an unrecognised message
            // aborts construction.
            this.MessageType = (MESSAGE_TYPE)Enum.Parse(typeof(MESSAGE_TYPE), _messageType);
            this.GuildId = _guildId;
            this.PromotionFrom = _promotionFrom;
            this.PromotionTo = _promotionTo;
            this.ItemUID = _itemUID;
            this.Who = _who;
            this.WhoId = _whoId;
            this.When = _when;
            this.Message = _message;
        }
    }

    /// <summary>
    /// Vyhleda itme a vrati jej, pokud neexistuje vraci NUll
    /// POKUD UZIVATEL BUDE CHTIT DOSTUPNOST ITEMU ZA POMOCI ITEM UID
    /// </summary>
    /// <param name="itemUID"></param>
    /// <returns></returns>
    public InboxItem GetItem(string itemUID)
    {
        // Returns the first entry with a matching UID, or null when none matches or the list is
        // empty.
        foreach (InboxItem inboxItem in InboxItems)
        {
            if (inboxItem.ItemUID == itemUID)
            {
                return inboxItem;
            }
        }
        return null;
    }

    public void RemoveItem(string itemUID)
    {
        InboxItem inboxItemToRemove = null;
        // The scan does not stop early, so if UIDs repeat the last match is chosen, and only that
        // one entry is removed.
        foreach (InboxItem inboxItem in InboxItems)
        {
            if (inboxItem.ItemUID == itemUID)
            {
                inboxItemToRemove = inboxItem;
            }
        }
        if (inboxItemToRemove != null)
        {
            InboxItems.Remove(inboxItemToRemove);
            // The shared badge counter is lowered only when an entry was removed.
            ImmortalUIManager.instance.InboxMessageCountLabel.MessageCount--;
        }
    }

    public void RemoveMessage(string itemUID)
    {
        MessageItem inboxMessageToRemove = null;
        // Same pattern as RemoveItem: the last matching message is removed, and nothing happens
        // when the UID is not found.
        foreach (MessageItem inboxMessage in MessagesItems)
        {
            if (inboxMessage.ItemUID == itemUID)
            {
                inboxMessageToRemove = inboxMessage;
            }
        }
        if (inboxMessageToRemove != null)
        {
            MessagesItems.Remove(inboxMessageToRemove);
            // Messages and reward items lower the same counter, so the label shows their combined
            // number.
            ImmortalUIManager.instance.InboxMessageCountLabel.MessageCount--;
        }
    }
}
