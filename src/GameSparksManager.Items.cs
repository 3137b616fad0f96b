/*
 * Sends item, card, store, code-redemption and guild-market actions to the GameSparks backend as
 * LogEventRequest events, and turns each response's ScriptData into game objects such as
 * GameItems, PlayerInbox, GuildTreasury and GuildMarket. Each public method stores its optional
 * callback in a same-named field on the manager, fills in the event key and attributes, and sends
 * the request with a private handler. That handler later reads the response, logs failures through
 * PrintErrors and invokes the stored field. Because the field is shared, a second call to the same
 * method before the first response arrives replaces the callback that both responses will invoke.
 * Several requests show the shared loading screen after sending, and their handlers hide it as the
 * first step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSparks;
using GameSparks.Api;
using GameSparks.Core;
using GameSparks.Api.Requests;
using System.Linq;
using GameSparks.Api.Messages;
using UnityEngine.UI;
using GameSparks.Api.Responses;

public partial class GameSparksManager : MonoBehaviour
{
    #region SEND ITEMS GUILD TREASURY
    /// <summary>
    /// Serializes the whole SendItemsToPlayersJSON object into one "playersJSON" attribute. The
    /// caller later receives a success flag and the count the server reports in "result_Data".
    /// </summary>
    public void SendItemsGuildTreasury(SendItemsToPlayersJSON _SendItemsData, System.Action<bool, int> OnSendItemsGuildTreasury = null)
    {
        //print the result from this action in a callback with the OnSendItemsGuildTreasury action passed through.
        this.OnSendItemsGuildTreasury = OnSendItemsGuildTreasury;
        LogEventRequest _LogEventRequest = new LogEventRequest();
        // ObjectToGSData runs once here only to log the JSON and again on the next attribute line,
        // so the object is converted twice.
        Debug.Log(ObjectToGSData(_SendItemsData).JSON);
        _LogEventRequest.SetEventKey("event_SendItemGuildTreasury");
        _LogEventRequest.SetEventAttribute("playersJSON", ObjectToGSData(_SendItemsData));
        _LogEventRequest.Send(SendItemsGuildTreasuryCallback);
        // The screen is shown only after Send returns, and it is hidden at the top of
        // SendItemsGuildTreasuryCallback. Every request in this file that shows the screen pairs
        // it with a Hide in its handler in this same way.
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void SendItemsGuildTreasuryCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        // -1 is what the caller receives when the request fails, so it can be told apart from a
        // successful send that gave zero items.
        int itemsGiven = -1;
        if (!response.HasErrors)
        {
            Debug.Log(" Guild Treasury Items sent!");
            // GetInt returns a nullable value, so this explicit cast throws if "result_Data" comes
            // back null.
            itemsGiven = (int)response.ScriptData.GetInt("result_Data");
        }
        else
        {
            Debug.Log("Error sending guild Treasury items...");
            PrintErrors(response.Errors);
        }
        if (OnSendItemsGuildTreasury != null)
        {
            // The flag is recomputed from HasErrors rather than stored, so it always matches the
            // branch taken above.
            OnSendItemsGuildTreasury(!response.HasErrors,itemsGiven);
        }
    }
    #endregion
    #region CONSUME ITEM
    /// <summary>
    /// The server identifies the inbox entry only by its UID string. The rewards it grants come
    /// back as a "rewards_list" array.
    /// </summary>
    public void ConsumeInboxItem(string _ItemUID, System.Action<GameItems> OnConsumeInboxItem = null)
    {
        //print the result from this action in a callback with the OnConsumeInboxItem action passed through.
        this.OnConsumeInboxItem = OnConsumeInboxItem;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_ConsumeInboxItem");
        LogEventRequest.SetEventAttribute("itemUID", _ItemUID);
        LogEventRequest.Send(ConsumeInboxItemCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void ConsumeInboxItemCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        // The callback always receives a GameItems object. On an error or a missing ScriptData it
        // is empty, so an empty list alone does not show whether the call failed.
        GameItems itemsInfo = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("inbox item Consumed! " + response.JSONString);
            // Unlike RedeemCodeCallback and ConsumeItemCallback, this handler tolerates a response
            // without ScriptData and skips parsing.
            if (response.ScriptData != null)
            {
                List<GSData> _ItemsConsumed = response.ScriptData.GetGSDataList("rewards_list");
                foreach (GSData item in _ItemsConsumed)
                {
                    // Rarity is passed as the nullable value from GetInt, so a reward without
                    // "rarity" keeps a null rarity here instead of becoming 0 as it does in
                    // OpenCardPackCallback.
                    itemsInfo.Items.Add(new GameItems.GameItem(item.GetString("itemId"), (int)item.GetInt("count"), item.GetInt("rarity")));
                }
            }
        }
        else
        {
            Debug.Log("Error Consuming inbox item");
            PrintErrors(response.Errors);
        }
        if (OnConsumeInboxItem != null)
        {
            OnConsumeInboxItem(itemsInfo);
        }
    }
    #endregion
    #region GET BETA PURCHASE AMOUNT
    /// <summary>
    /// Sends another player's UID as "betaPlayerUID". The caller learns only whether the event
    /// succeeded, because the response body is logged but not parsed.
    /// </summary>
    public void ClaimBetaPurchases(string betaPlayerId, System.Action<bool> OnClaimBetaPurchases = null)
    {
        //print the result from this action in a callback with the OnClaimBetaPurchases action passed through.
        this.OnClaimBetaPurchases = OnClaimBetaPurchases;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_ClaimBetaInappPurchases");
        LogEventRequest.SetEventAttribute("betaPlayerUID", betaPlayerId);
        LogEventRequest.Send(ClaimBetaPurchasesCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    /// <summary>
    /// Hides the loading screen before reporting, so the callback can show its own UI without the
    /// screen covering it.
    /// </summary>
    void ClaimBetaPurchasesCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        if (!response.HasErrors)
        {
            Debug.Log("beta purchases redeemed! " + response.JSONString);
        }
        else
        {
            Debug.Log("Error redemming beta purchases");
            PrintErrors(response.Errors);
        }
        if (OnClaimBetaPurchases != null)
        {
            OnClaimBetaPurchases(!response.HasErrors);
        }
    }
    #endregion
    #region REDEEM CODE
    /// <summary>
    /// Like ConsumeInboxItem, this returns the granted rewards as GameItems, which is empty when
    /// redemption fails.
    /// </summary>
    public void RedeemCode(string code, System.Action<GameItems> OnRedeemCode = null)
    {
        //print the result from this action in a callback with the OnRedeemCode action passed through.
        this.OnRedeemCode = OnRedeemCode;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_ClaimRedeemCode");
        LogEventRequest.SetEventAttribute("codeId", code);
        LogEventRequest.Send(RedeemCodeCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void RedeemCodeCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        GameItems itemsInfo = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("code redeemed! " + response.JSONString);
            // ScriptData is read without a null check, so a success response without ScriptData
            // throws here before the callback runs.
            List<GSData> _ItemsConsumed = response.ScriptData.GetGSDataList("rewards_list");
            foreach (GSData item in _ItemsConsumed)
            {
                itemsInfo.Items.Add(new GameItems.GameItem(item.GetString("itemId"), (int)item.GetInt("count"), item.GetInt("rarity")));
            }

        }
        else
        {
            Debug.Log("Error redemming code");
            PrintErrors(response.Errors);
        }
        if (OnRedeemCode != null)
        {
            OnRedeemCode(itemsInfo);
        }
    }
    #endregion
    #region CONSUME ITEM
    /// <summary>
    /// The enum value is sent by its name through ToString, together with the amount as the "count"
    /// attribute. For example, consuming 3 of an item sends itemId set to that member's name and
    /// count set to 3.
    /// </summary>
    public void ConsumeItem(LegendaryGlobals.ITEM_ID _ItemId,int _amount, System.Action<GameItems> OnConsumeItem = null)
    {
        //print the result from this action in a callback with the OnConsumeItem action passed through.
        this.OnConsumeItem = OnConsumeItem;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_ConsumeItem");
        LogEventRequest.SetEventAttribute("itemId", _ItemId.ToString());
        // No range check is done on the client, so zero or negative amounts are sent as given and
        // left to the server.
        LogEventRequest.SetEventAttribute("count", _amount);
        LogEventRequest.Send(ConsumeItemCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void ConsumeItemCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        GameItems itemsInfo = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("item Consumed! " + response.JSONString);
            List<GSData> _ItemsConsumed = response.ScriptData.GetGSDataList("rewards_list");
            foreach (GSData item in _ItemsConsumed)
            {
                itemsInfo.Items.Add(new GameItems.GameItem(item.GetString("itemId"), (int)item.GetInt("count"), item.GetInt("rarity")));
            }
        }
        else
        {
            Debug.Log("Error Consuming item");
            PrintErrors(response.Errors);
        }
        if (OnConsumeItem != null)
        {
            OnConsumeItem(itemsInfo);
        }
    }
    #endregion
    #region CRAFT ITEM
    /// <summary>
    /// The callback gets a success flag and the ITEM_ID the server reports as crafted. That ID can
    /// differ from the one requested.
    /// </summary>
    public void CraftItem(LegendaryGlobals.ITEM_ID _ItemId, System.Action<bool, LegendaryGlobals.ITEM_ID> OnCraftItem = null)
    {
        //print the result from this action in a callback with the OnCraftItem action passed through.
        this.OnCraftItem = OnCraftItem;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_CraftItem");
        LogEventRequest.SetEventAttribute("itemId", _ItemId.ToString());
        LogEventRequest.Send(CraftItemCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void CraftItemCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        // NONE is what the caller sees when crafting fails.
        LegendaryGlobals.ITEM_ID _ItemId = LegendaryGlobals.ITEM_ID.NONE;
        if (!response.HasErrors)
        {
            Debug.Log("Item crafted!");
            // Enum.Parse is case-sensitive here and throws ArgumentException if "resultData" is
            // not the exact name of an ITEM_ID member. It throws ArgumentNullException if the
            // value is null, and in either case the callback is never reached.
            _ItemId = (LegendaryGlobals.ITEM_ID)System.Enum.Parse(typeof(LegendaryGlobals.ITEM_ID), response.ScriptData.GetString("resultData"));

        }
        else
        {
            Debug.Log("Error crafting item...");
            PrintErrors(response.Errors);
        }
        if (OnCraftItem != null)
        {
            OnCraftItem(!response.HasErrors, _ItemId);
        }
    }
    #endregion
    #region EVOLVE CARD
    /// <summary>
    /// Evolves a card by its UID and reports only success or failure. Any changed card data has to
    /// be fetched separately.
    /// </summary>
    public void EvolveCard(string _cardUID, System.Action<bool> OnEvolveCard = null)
    {
        this.OnEvolveCard = OnEvolveCard;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_EvolveCard");
        LogEventRequest.SetEventAttribute("cardUID", _cardUID);
        LogEventRequest.Send(EvolveCardCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void EvolveCardCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        if (!response.HasErrors)
        {
            Debug.Log("Card Evolved!");
        }
        else
        {
            Debug.Log("Error evolving card...");
            PrintErrors(response.Errors);
        }
        if (OnEvolveCard != null)
        {
            OnEvolveCard(!response.HasErrors);
        }
    }
    #endregion
    #region CLAIM MASTERY
    /// <summary>
    /// This request shows no loading screen. Its callback takes no arguments and fires whether or
    /// not the server returned an error.
    /// </summary>
    public void CheckForMasteryRewards(int campaignId, System.Action OnCheckForMasteryRewards = null)
    {
        this.OnCheckForMasteryRewards = OnCheckForMasteryRewards;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_ClaimCampaignMasteryReward");
        LogEventRequest.SetEventAttribute("campaignId", campaignId);
        // campaignId is sent as a number, not a string, unlike the ID attributes of most other
        // events here.
        LogEventRequest.Send(CheckForMasteryRewardsCallback);
    }
    void CheckForMasteryRewardsCallback(LogEventResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("campaign rewards checked");
        }
        else
        {
            Debug.Log("Error checking campaign reward...");
            PrintErrors(response.Errors);
        }
        if (OnCheckForMasteryRewards != null)
        {
            OnCheckForMasteryRewards();
        }
    }
    #endregion
    #region GET PLAYER INBOX
    /// <summary>
    /// This is one of the loads tracked by the EverythingLoaded flags. Its handler writes the
    /// result straight into GameInfoManager rather than passing it to the callback.
    /// </summary>
    public void GetPlayerInbox(System.Action OnGetPlayerInbox = null)
    {
        this.OnGetPlayerInbox = OnGetPlayerInbox;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_GetInbox");
        LogEventRequest.Send(GetPlayerInboxCallback);
    }
    void GetPlayerInboxCallback(LogEventResponse response)
    {

        // An empty PlayerInbox is built first, so on error GameInfoManager still receives a valid
        // empty inbox that replaces whatever it held before.
        PlayerInbox _playerInbox = new PlayerInbox();
        if (!response.HasErrors)
        {
            Debug.Log("Inbox list retrieved!" + response.JSONString);

            List<GSData> _infoData = response.ScriptData.GetGSDataList("results_data_inbox");
            if (_infoData != null)
            {
                foreach (GSData item in _infoData)
                {
                    // Each inbox entry's ID comes from the Mongo-style "_id.$oid" field. "when" is
                    // a millisecond value converted to a UTC DateTime, and "displaySendBack" tells
                    // whether the entry may be returned to its sender.
                    _playerInbox.InboxItems.Add(new PlayerInbox.InboxItem(item.GetGSData("_id").GetString("$oid"), item.GetString("itemId"), (int)item.GetInt("count"), item.GetInt("rarity"), item.GetString("who"), item.GetString("whoId"), Utils.GetUTCDateTimeFromMiliseconds((double)item.GetLong("when")), item.GetString("description"), item.GetString("title"), item.GetBoolean("displaySendBack")));
                }
            }

            // Messages are a separate array from item entries, and either array may be absent, in
            // which case its list stays empty.
            List<GSData> _messagesData = response.ScriptData.GetGSDataList("results_data_messages");
            if (_messagesData != null)
            {
                foreach (GSData message in _messagesData)
                {
                    _playerInbox.MessagesItems.Add(new PlayerInbox.MessageItem(message.GetGSData("_id").GetString("$oid"), message.GetString("messageId"), message.GetString("who"), message.GetString("whoId"), Utils.GetUTCDateTimeFromMiliseconds((double)message.GetLong("when")), message.GetString("guildId"), message.GetString("promotionFrom"), message.GetString("promotionTo"), message.GetString("message")));
                }
            }

        }
        else
        {
            Debug.Log("Error retrieving inbox list...");
            PrintErrors(response.Errors);
        }
        // Logs message count first, then item count.
        Debug.Log("inbox items " + _playerInbox.MessagesItems.Count + " " + _playerInbox.InboxItems.Count);

        // The assignment happens before the callback, so the callback can read
        // GameInfoManager.instance.PlayerInbox and find the new data.
        GameInfoManager.instance.PlayerInbox = _playerInbox;

        if (OnGetPlayerInbox != null)
        {
            OnGetPlayerInbox();
        }
        // The flag is set even when the request failed, so EverythingIsLoaded is not held back by
        // an inbox error.
        EverythingLoaded_PlayerInbox = true;
        EverythingIsLoaded();
    }
    #endregion GET PLAYER INBOX
    #region GET GUILD TREASURY
    /// <summary>
    /// Fetches both the treasury contents and its distribution history in one event. It shows no
    /// loading screen.
    /// </summary>
    public void GetGuildTreasury(System.Action<GuildTreasury> OnGetGuildTreasury = null)
    {
        this.OnGetGuildTreasury = OnGetGuildTreasury;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_GetGuildTreasury");
        LogEventRequest.Send(GetGuildTreasuryCallback);
    }
    void GetGuildTreasuryCallback(LogEventResponse response)
    {

        // On error the callback receives this empty treasury rather than null.
        GuildTreasury _guildTreasury = new GuildTreasury();
        if (!response.HasErrors)
        {
            Debug.Log("Guild Treasury retrieved!" + response.JSONString);

            List<GSData> _infoData = response.ScriptData.GetGSDataList("result_data_treasury");
            List<GSData> _infoData_History = response.ScriptData.GetGSDataList("result_data_history");
            if (_infoData != null)
            {
                foreach (GSData item in _infoData)
                {
                    // Each treasury document may hold an "items" array. All arrays are flattened
                    // into one TreasuryItems list, and documents without that key add nothing.
                    if (item.ContainsKey("items"))
                    {
                        List<GSData> slotList = item.GetGSDataList("items");
                        foreach (GSData slot in slotList)
                        {
                            _guildTreasury.TreasuryItems.Items.Add(new GameItems.GameItem(slot.GetString("itemId"), (int)slot.GetInt("count"), slot.GetInt("rarity")));
                        }
                    }
                }
            }
            if (_infoData_History != null)
            {
                foreach (GSData item in _infoData_History)
                {
                    // The timestamp is read as the "$date" string inside "timestamp" and passed on
                    // unparsed. The entry is added to the list before its recipients are filled in
                    // by the loop below.
                    GuildTreasury.GuildTreasuryHistoryEntry guildTreasuryHistoryEntry = new GuildTreasury.GuildTreasuryHistoryEntry(item.GetString("guildId"), item.GetString("senderId"), item.GetString("senderName"), item.GetString("itemId"), item.GetGSData("timestamp").GetString("$date"));

                    _guildTreasury.TreasuryHistoryEntries.Add(guildTreasuryHistoryEntry);

                    // Each recipient contributes its ID and the count it received. For example,
                    // recipients A with count 2 and B with count 1 add two pairs to this entry's
                    // Recipients.
                    foreach (GSData recipient in item.GetGSDataList("recipients"))
                    {
                        guildTreasuryHistoryEntry.Recipients.Add(recipient.GetString("recipientId"), (int)recipient.GetInt("count"));
                    }
                }
            }

        }
        else
        {
            Debug.Log("Error retrieving guild treasury ...");
            PrintErrors(response.Errors);
        }

        if (OnGetGuildTreasury != null)
        {
            OnGetGuildTreasury(_guildTreasury);
        }
    }
    #endregion GET GUILD TREASURY
    #region GET PLAYER INVENTORY
    //When get player inventory finishes, we will assign to game info manager its content
    public void OnGetPlayerInventoryRetrieved(GameItems itemsInfo)
    {
        // This method's signature matches the callback GetPlayerInventory accepts, so passing it
        // there stores the fetched inventory in GameInfoManager.
        GameInfoManager.instance.PlayerItems = itemsInfo;
    }
    /// <summary>
    /// Unlike GetPlayerInbox, this does not write GameInfoManager itself. The stored callback
    /// decides what to do with the items.
    /// </summary>
    public void GetPlayerInventory(System.Action<GameItems> OnGetPlayerInventory = null)
    {
        this.OnGetPlayerInventory = OnGetPlayerInventory;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_GetItems");
        LogEventRequest.Send(OnGetPlayerInventoryCallback);
    }

    void OnGetPlayerInventoryCallback(LogEventResponse response)
    {
        GameItems itemsInfo = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("Item list retrieved!" + response.JSONString);

            // The response is a list of documents, each possibly holding an "items" array of
            // slots. All slots are merged into one GameItems list in response order.
            List<GSData> _infoData = response.ScriptData.GetGSDataList("results_data");
            if (_infoData != null)
            {
                foreach (GSData item in _infoData)
                {
                    if (item.ContainsKey("items"))
                    {
                        List<GSData> slotList = item.GetGSDataList("items");
                        foreach (GSData slot in slotList)
                        {
                            itemsInfo.Items.Add(new GameItems.GameItem(slot.GetString("itemId"), (int)slot.GetInt("count"), slot.GetInt("rarity")));
                        }
                    }
                }
            }

        }
        else
        {
            Debug.Log("Error retrieving items list...");
            PrintErrors(response.Errors);
        }
        if (OnGetPlayerInventory != null)
        {
            OnGetPlayerInventory(itemsInfo);
        }
        // As with the inbox, the loaded flag is set regardless of errors before EverythingIsLoaded
        // is called.
        EverythingLoaded_PlayerInventory = true;
        EverythingIsLoaded();
    }
    #endregion
    #region GUILD MARKET
    //GUILD MARKET
    public void GuildMarketCreateItem(string requestedItemId, string offeredItemId, int requestedItemCount, int offeredItemCount, System.Action<bool> OnGuildMarketItemCreated = null)
    {
        // The parameters take requested before offered, but the attributes are set as
        // "countOffered" and "countRequested". Keep each count paired with its own ID when
        // changing the call.
        this.OnGuildMarketItemCreated = OnGuildMarketItemCreated;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventAttribute("requestedItemId", requestedItemId);
        LogEventRequest.SetEventAttribute("offeredItemId", offeredItemId);
        // The event key is set after the attributes. The order does not matter as long as
        // everything is set before Send.
        LogEventRequest.SetEventAttribute("countOffered", offeredItemCount);
        LogEventRequest.SetEventAttribute("countRequested", requestedItemCount);
        LogEventRequest.SetEventKey("event_GuildMarketItemCreate");
        LogEventRequest.Send(GuildMarketItemCreatedCallback);
    }
    void GuildMarketItemCreatedCallback(LogEventResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Guild market item created!" + response.JSONString);
        }
        else
        {
            Debug.Log("Error creating guild market item...");
            PrintErrors(response.Errors);
        }
        if (OnGuildMarketItemCreated != null)
        {
            OnGuildMarketItemCreated(!response.HasErrors);
        }
    }

    /// <summary>
    /// Cancels a market offer by its UID and reports only success. No loading screen is shown for
    /// any guild market call.
    /// </summary>
    public void GuildMarketCancelItem(string offerUID, System.Action<bool> OnGuildMarketItemCancel = null)
    {
        this.OnGuildMarketItemCancel = OnGuildMarketItemCancel;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventAttribute("offerUID", offerUID);
        LogEventRequest.SetEventKey("event_GuildMarketCancelItem");
        LogEventRequest.Send(GuildMarketCancelItemCallback);
    }
    void GuildMarketCancelItemCallback(LogEventResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Guild market item canceled!" + response.JSONString);
        }
        else
        {
            Debug.Log("Error canceling guild market item...");
            PrintErrors(response.Errors);
        }
        if (OnGuildMarketItemCancel != null)
        {
            OnGuildMarketItemCancel(!response.HasErrors);
        }
    }
    /// <summary>
    /// Accepts another member's offer by its UID. Which items move is decided on the server, and
    /// the caller gets only a success flag.
    /// </summary>
    public void GuildMarketExchangeItem(string offerUID, System.Action<bool> OnGuildMarketItemExchanged = null)
    {
        this.OnGuildMarketItemExchanged = OnGuildMarketItemExchanged;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventAttribute("offerUID", offerUID);
        LogEventRequest.SetEventKey("event_GuildMarketExchangeItem");
        LogEventRequest.Send(GuildMarketExchangeItemCallback);
    }
    void GuildMarketExchangeItemCallback(LogEventResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Guild market item exchanged!" + response.JSONString);
        }
        else
        {
            Debug.Log("Error exchanging guild market item...");
            PrintErrors(response.Errors);
        }
        if (OnGuildMarketItemExchanged != null)
        {
            OnGuildMarketItemExchanged(!response.HasErrors);
        }
    }
    /// <summary>
    /// The callback has no default here, but the handler still checks it for null before calling
    /// it.
    /// </summary>
    public void GetGuildMarket(System.Action<GuildMarket> OnGetGuildMarket)
    {
        this.OnGetGuildMarket = OnGetGuildMarket;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_GetGuildMarket");
        LogEventRequest.Send(GetGuildMarketCalback);
    }
    /// <summary>
    /// On error the callback receives an empty GuildMarket rather than null.
    /// </summary>
    void GetGuildMarketCalback(LogEventResponse response)
    {
        GuildMarket _guildMarket = new GuildMarket();
        if (!response.HasErrors)
        {
            Debug.Log("Guild market retrieved!" + response.JSONString);

            List<GSData> _infoData = response.ScriptData.GetGSDataList("result_data");
            if (_infoData != null)
            {
                foreach (GSData item in _infoData)
                {

                    // Each offer carries its ID, guild, creator and a "$date" timestamp string,
                    // followed by the requested item and then the offered item.
                    _guildMarket.Items.Add(new GuildMarket.GuildMarketItem(item.GetGSData("_id").GetString("$oid"), item.GetString("guildId"),
                    item.GetString("creatorId"), item.GetString("creatorName"), item.GetGSData("timeStamp").GetString("$date"),
                    new GameItems.GameItem(item.GetGSData("itemRequested").GetString("itemId"), (int)item.GetGSData("itemRequested").GetInt("count"), null),
                    new GameItems.GameItem(item.GetGSData("itemOffered").GetString("itemId"), (int)item.GetGSData("itemOffered").GetInt("count"), null)
                    ));

                }
            }

        }
        else
        {
            Debug.Log("Error retrieving market items...");
            PrintErrors(response.Errors);
        }
        if (OnGetGuildMarket != null)
        {
            OnGetGuildMarket(_guildMarket);
        }
    }
    #endregion
    #region OPEN CARD PACK
    /// <summary>
    /// The pack is named by its REWARD_PACK_ID member name. The callback gets the cards drawn plus
    /// a success flag, because the item list is empty on failure.
    /// </summary>
    public void OpenCardPack(LegendaryGlobals.REWARD_PACK_ID packId, System.Action<GameItems, bool> OnOpenCardPack = null)
    {
        this.OnOpenCardPack = OnOpenCardPack;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_OpenCardPack");
        LogEventRequest.SetEventAttribute("packId", packId.ToString());
        LogEventRequest.Send(OpenCardPackCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void OpenCardPackCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        GameItems itemsInfo = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("Pack opened!" + response.JSONString);

            List<GSData> _CardsInPackData = response.ScriptData.GetGSDataList("rewards_list");
            // cardRarity is set on every pass, so one card's rarity never carries over to the next
            // card.
            int cardRarity = 0;
            foreach (GSData item in _CardsInPackData)
            {
                if (item.ContainsKey("rarity"))
                {
                    // A "rarity" key that is present but null would make this cast throw.
                    cardRarity = (int)item.GetInt("rarity");
                }
                else
                {
                    //if this card had no rarity property is because shards dont have rarity since they dont have stats, only consider
                    //shards can have a no-rarity value
                    cardRarity = 0;
                }
                itemsInfo.Items.Add(new GameItems.GameItem(item.GetString("itemId"), (int)item.GetInt("count"), cardRarity));
            }
        }
        else
        {
            Debug.Log("Cannot Open pack");
            PrintErrors(response.Errors);
        }
        if (OnOpenCardPack != null)
        {
            // For example, a rewards_list of {itemId A, count 2, rarity 3} and {itemId S, count 5}
            // yields A with 2 and rarity 3, then S with 5 and rarity 0.
            OnOpenCardPack(itemsInfo, !response.HasErrors);
        }
    }
    #endregion
    #region PURCHASE STORE ITEM
    /// <summary>
    /// The UID is already a string, and ToString here throws if StoreItemUID is null, before any
    /// request is sent or the loading screen is shown.
    /// </summary>
    public void PurchaseStoreItem(string StoreItemUID, System.Action<GameItems> OnPurchaseStoreItem = null)
    {
        this.OnPurchaseStoreItem = OnPurchaseStoreItem;
        LogEventRequest LogEventRequest = new LogEventRequest();
        LogEventRequest.SetEventKey("event_PurchaseStoreItem");
        // The server uses the store item UID to decide price and contents. The client sends
        // nothing else.
        LogEventRequest.SetEventAttribute("storeItemUID", StoreItemUID.ToString());
        LogEventRequest.Send(PurchaseStoreItemCallback);
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void PurchaseStoreItemCallback(LogEventResponse response)
    {
        ImmortalUIManager.instance.LoadingScreen.Hide();
        GameItems itemsInfo = new GameItems();
        if (!response.HasErrors)
        {
            Debug.Log("Store Item purchased!" + response.JSONString);
            Debug.Log("Pack opened!" + response.JSONString);

            // Rewards are parsed the same way as in OpenCardPackCallback, with a missing rarity
            // becoming 0. The caller gets only the items; a failed purchase reaches it as null.
            List<GSData> _CardsInPackData = response.ScriptData.GetGSDataList("rewards_list");
            int cardRarity = 0;
            foreach (GSData item in _CardsInPackData)
            {
                if (item.ContainsKey("rarity"))
                {
                    cardRarity = (int)item.GetInt("rarity");
                }
                else
                {
                    //if this card had no rarity property is because shards dont have rarity since they dont have stats, only consider
                    //shards can have a no-rarity value
                    cardRarity = 0;
                }
                itemsInfo.Items.Add(new GameItems.GameItem(item.GetString("itemId"), (int)item.GetInt("count"), cardRarity));
            }
        }
        else
        {
            Debug.Log("Cannot Purchase store item");
            PrintErrors(response.Errors);
        }
        if (OnPurchaseStoreItem != null)
        {
            // On success the caller gets the parsed rewards, which can be empty if the server
            // returned no rewards.
            OnPurchaseStoreItem(response.HasErrors ? null : itemsInfo);
        }
    }
    #endregion
}
