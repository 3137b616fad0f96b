/*
 * Keeps one GameSparks connection manager alive for the whole game session, logs the player in,
 * and reacts to messages the server pushes to the client. Awake claims the static singleton slot
 * and subscribes to the push-message and availability events. When the service reports it is
 * available, the availability handler picks device-ID or Google Play login from values saved in
 * PlayerPrefs. Pushed script messages are routed by their ExtCode string, and each route updates
 * state held by GameInfoManager and shows notices through ImmortalUIManager. The two static
 * converters use reflection to turn plain objects into GSRequestData for request payloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using LegendaryGlobals;
using UnityEngine.SocialPlatforms;


/// <summary>
/// Script za hru umístit na objekt GameManager.prefabu.
/// Objekt by neměl být odstraňován při změně scény.
/// </summary>

public partial class GameSparksManager : MonoBehaviour {

    private string userName = "Admin";
    private string password = "<password>";

    /// <summary>
    /// Set in Awake to the first manager that wakes up and never replaced afterwards, because any
    /// later copy destroys itself. Handlers below also call back through it.
    /// </summary>
    public static GameSparksManager instance;

    #region EndlessEvents
    //BASIC EVEN INFO
    bool EverythingLoaded_EventInfo;
    //PLAYER INFO
    bool EverythingLoaded_PlayerDataOther;
    //SERVER TIME INFO
    bool EverythingLoaded_ServerTime;
    //GUILD INFO
    bool EverythingLoaded_GuildInfo;
    //AUTHORISATION
    bool EverythingLoaded_Authentication;
    //LOCAL PLAYER DATA
    bool EverythingLoaded_PlayerData;
    bool EverythingLoaded_PlayerInventory;
    bool EverythingLoaded_PlayerInbox;
    bool EverythingLoaded_GuildChat;
    #endregion

    #region Events
    /// <summary>
    /// Raised from OnScriptMessage. OnInboxItemRecieved fires after ItemSentMessage and
    /// InboxMessageSent, OnDailyStagedRewardRecieved after DailyStagedRewardSend, and the
    /// guild-market one after GuildMarketItemCanceled. Each is null-checked before it is invoked,
    /// so having no subscribers is allowed.
    /// </summary>
    public System.Action OnInboxItemRecieved;
    public System.Action OnDailyStagedRewardRecieved;
    public System.Action OnGuildMarketItemCanceledMessageArrived;
    #endregion

    #region RequestEvents

    /// <summary>
    /// Callback slots for individual requests. ObscuredLong and ObscuredInt come from the
    /// anti-cheat library imported above, which keeps those values encrypted in memory instead of
    /// as plain numbers.
    /// </summary>
    private System.Action<ObscuredLong> OnGetServerTime;
    private System.Action<List<string>,List<string>> OnGetLastTopLeaderboardEntriesLastEvent;
    private System.Action<bool> OnSendInboxMessage;
    private System.Action<bool> OnAcceptApplyToJoin;
    private System.Action<bool> OnRemovePlayerInboxMessage;
    private System.Action OnRateMeButtonClicked;
    private System.Action<bool> OnRateMeRewardClaim;
    private System.Action<bool> OnCastCurse;
    private System.Action<int> OnClaimPooledEnergy;
    private System.Action<bool> OnNameChanged;

    private System.Action<bool> OnPurchaseIncreaseCardCapacity;
    private System.Action<bool> OnPromotePlayer;
    private System.Action<bool> OnGrantLeadership;
    private System.Action<bool> OnKickPlayerFromGuild;
    private System.Action<bool> OnDropGuild;
    private System.Action<bool> OnJoinGuild;
    private System.Action<bool> OnLeveGuild;
    private System.Action<bool> OnCreateGuild;

    private System.Action OnSendGuildMessage;
    private System.Action<List<BasicGuildInfo>> OnGetRandomGuilds;
    private System.Action<GuildInfo> OnGetGuild;

    private System.Action<EncounterInfo> OnJoinEncounter;
    private System.Action<List<EncounterInfo>> OnGetRandomEncounters;
    private System.Action<List<EncounterInfo>> OnGetMyEncounters;

    private System.Action<GameItems> OnMissionFinished;
    private System.Action<bool> OnStartMission;

    private System.Action<GameItems> OnDungeonFinished;
    private System.Action<bool> OnStartDungeon;

    private System.Action<bool> OnPayForCampaignDeathRevive;

    private System.Action OnEncounterInflictDamage;
    private System.Action<bool> OnClaimEncounterReward;
    private System.Action OnRemoveFailedEncounter;
    private System.Action<List<EncounterInfo>> OnCreateEncounter;

    private System.Action<bool, List<LeaderboardsPlayerInfo>> OnLoadPlayersEventLeaderboards;
    private System.Action<bool, List<LeaderboardsGuildInfo>> OnLoadGuildEventLeaderboards;
    private System.Action<bool> OnBuyGooglePlay;
    private System.Action<bool, List<LeaderboardsPlayerInfo>> OnLoadGuildSoloEventLeaderboards;
    private System.Action OnGetEventInfo;

    private System.Action<bool, List<string>> OnRallyAllies;
    private System.Action<bool, int> OnSendItems;
    private System.Action<bool, int> OnSendItemsGuildTreasury;

    private System.Action<GameItems> OnConsumeInboxItem;

    private System.Action<bool> OnClaimBetaPurchases;

    private System.Action<GameItems> OnRedeemCode;
    private System.Action<GameItems> OnConsumeItem;
    private System.Action<bool,ITEM_ID> OnCraftItem;
    private System.Action<bool> OnEvolveCard;
    private System.Action OnCheckForMasteryRewards;
    private System.Action OnGetPlayerInbox;
    private System.Action<GuildTreasury> OnGetGuildTreasury;
    private System.Action<GameItems> OnGetPlayerInventory;
    private System.Action<bool> OnGuildMarketItemCreated;
    private System.Action<bool> OnGuildMarketItemCancel;
    private System.Action<bool> OnGuildMarketItemExchanged;

    private System.Action<GuildMarket> OnGetGuildMarket;

    private System.Action<GameItems, bool> OnOpenCardPack;
    private System.Action<GameItems> OnPurchaseStoreItem;

    private System.Action<PlayerDataExtended> OnGetPlayerDataExtened;
    private System.Action OnSaveGuildEdit;
    private System.Action OnSavePlayerProfile;
    private System.Action OnInappDealRejected;
    private System.Action<System.DateTime> OnStartGoodieTimer;
    private System.Action<GameItems> OnCollectGoodieTimer;
    private System.Action<GameItems> OnClaimDailyStagedReward;
    private System.Action<string> OnSaveTutorialPartFinished;
    private System.Action<bool> OnSavePlayerDeck;
    private System.Action<bool> OnAwakenCard;
    private System.Action<bool, int, int> OnPowerUpCard;
    private System.Action<ObscuredInt, ObscuredInt> OnDrawFortuneFavorBonus;
    private System.Action<int> OnGetMyPositionInLeaderboards;
    private System.Action<int,int> OnGetGuildPositionInLeaderboards;

    private System.Action<PlayerInfo> OnGetPlayerInfo;

    #endregion

    #region GeneralMethods

    /// <summary>
    /// Handles just two shapes, List&lt;string&gt; and string[], and stores either one under the
    /// single key "list". An array is copied into a new List first. Any other type gives back an
    /// empty GSRequestData. obj must not be null, because GetType is called on it straight away.
    /// </summary>
    public static GSRequestData SimpleObjectToGSData(object obj)
    {
        GSRequestData request = new GSRequestData();

        if (obj.GetType() == typeof(List<string>) || obj.GetType() == typeof(string[]))
        {
            request.AddStringList("list", (obj.GetType() == typeof(List<string>)) ? obj as List<string> : new List<string>(obj as string[]));
        }

        return request;
    }

    /// <summary>
    /// Builds a GSData tree from the public fields returned by GetFields, recursing into nested
    /// objects and object lists. A null obj gives null, and so does a null element inside an object
    /// list. Fields that are marked NonSerialized or that hold null are left out. Field types that
    /// match no branch, such as enums or structs, are skipped without error.
    /// </summary>
    public static GSRequestData ObjectToGSData(object obj)
    {
        if (obj != null)
        {
            GSRequestData request = new GSRequestData();

            FieldInfo[] fields = obj.GetType().GetFields();

            foreach (FieldInfo field in fields)
            {
                if (field.IsNotSerialized)
                    continue; //skip

                // The branches are tested in order and the first match wins. The string test has
                // to come before the IsClass test, or strings would be recursed into as objects.
                // Likewise List<string>, List<int> and List<float> must come before the general
                // List<> branch, so they are sent as typed lists and not as lists of objects.
                if (field.GetValue(obj) != null)
                {
                    if (field.FieldType == typeof(string))
                    {
                        request.AddString(field.Name, field.GetValue(obj).ToString());
                    }
                    else if (field.FieldType == typeof(bool))
                    {
                        // A boxed bool prints as "True" or "False", and bool.Parse accepts both,
                        // so the value survives the trip through text.
                        request.AddBoolean(field.Name, bool.Parse((field.GetValue(obj).ToString())));
                    }
                    else if (field.FieldType == typeof(int))
                    {
                        request.AddNumber(field.Name, Convert.ToInt32(field.GetValue(obj)));
                    }
                    else if (field.FieldType == typeof(long))
                    {
                        request.AddNumber(field.Name, Convert.ToInt64(field.GetValue(obj)));
                    }
                    else if (field.FieldType == typeof(float) || field.GetValue(obj).GetType() == typeof(double))
                    {
                        request.AddNumber(field.Name, double.Parse((field.GetValue(obj).ToString())));
                    }
                    else if (field.FieldType == typeof(List<string>) || field.GetValue(obj).GetType() == typeof(string[]))
                    {
                        request.AddStringList(field.Name, (field.FieldType == typeof(List<string>)) ? field.GetValue(obj) as List<string> : new List<string>((string[])(field.GetValue(obj))));
                    }
                    else if (field.FieldType == typeof(List<int>) || field.GetValue(obj).GetType() == typeof(int[]))
                    {
                        request.AddNumberList(field.Name, (field.FieldType == typeof(List<int>)) ? field.GetValue(obj) as List<int> : new List<int>((int[])(field.GetValue(obj))));
                    }
                    else if (field.FieldType == typeof(List<float>) || field.GetValue(obj).GetType() == typeof(float[]))
                    {
                        request.AddNumberList(field.Name, (field.FieldType == typeof(List<float>)) ? field.GetValue(obj) as List<float> : new List<float>((float[])(field.GetValue(obj))));
                    }
                    else if (field.FieldType == typeof(DateTime))
                    {
                        request.AddDate(field.Name, (DateTime)field.GetValue(obj));
                    }
                    else if (field.FieldType.IsClass && !field.FieldType.IsGenericType && !field.FieldType.IsArray)
                    {
                        request.AddObject(field.Name, ObjectToGSData(field.GetValue(obj)));
                    }
                    else if ((field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)) || field.FieldType.IsArray)
                    {
                        System.Collections.IList list = field.GetValue(obj) as System.Collections.IList;
                        List<GSData> data = new List<GSData>();
                        foreach (var el in list)
                        {
                            data.Add(ObjectToGSData(el));
                        }

                        request.AddObjectList(field.Name, data);
                    }
                }
            }

            return request;
        }

        return null;
    }


    /// <summary>
    /// Keeps a single manager alive across scene loads. Any later copy destroys its own GameObject
    /// and attaches no listeners.
    /// </summary>
    void Awake()
    {
        Debug.Log("Gamesparks Awake ");
        // The duplicate check runs before any subscription. A copy that destroys itself returns
        // early, so the static events never get a second set of handlers.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        GlobalRankChangedMessage.Listener += GlobalRankChangedMessageHandler;
        AchievementEarnedMessage.Listener += AchievementMessageHandler;
        TeamChatMessage.Listener += OnTeamChatMessage;
        ScriptMessage.Listener += OnScriptMessage;

        // Removing the handler before adding it means the handler appears at most once in the
        // event's list, even if this line runs again.
        GS.GameSparksAvailable -= GamesparksAvailableHandler;
        GS.GameSparksAvailable += GamesparksAvailableHandler;



    }

    /// <summary>
    /// Called with false when the connection drops and with true once it is up. Login is started
    /// only on the true path, so every reconnect runs the login choice again.
    /// </summary>
    private void GamesparksAvailableHandler(bool available)
    {
        //******************* SERVER CONNECTION ESTABLISHEDHANDLER ******************
        if (!available)
        {
            Debug.LogError("Gamesparks service connection lost! ");
            ImmortalUIManager.instance.NotificationPanel.Show("Connection Lost!", 10);
            // Showing the loading screen on disconnect blocks the UI until a later successful
            // login flow clears it.
            ImmortalUIManager.instance.LoadingScreen.Show();
        }
        else
        {

            Debug.Log("Gamesparks service connected!");
            ImmortalUIManager.instance.NotificationPanel.Show("Connecting..", 3);
            //PLAYER LOGGING METHOD -Manual login if he's not the first time login!
            if (!PlayerPrefs.HasKey("LOGGED_WITH"))
            {
                Debug.Log("Jedme logovat pres Device ID");
                AuthenticatePlayerWithDeviceID();
            }
            else
            {
                // The choice works like this. No saved method, or "DEVICE_ID", uses the device ID.
                // "GOOGLE_PLAY" uses the device ID when the stored Google Play and device player
                // IDs match, and Google Play when they differ. Any other stored value starts no
                // login at all.
                if (PlayerPrefs.GetString("LOGGED_WITH") == "DEVICE_ID")
                {
                    Debug.Log("Jedme logovat pres Device ID");
                    AuthenticatePlayerWithDeviceID();
                }
                else if (PlayerPrefs.GetString("LOGGED_WITH") == "GOOGLE_PLAY")
                {
                    if (PlayerPrefs.GetString("GOOGLE_PLAY_PLAYER_ID") == PlayerPrefs.GetString("DEVICE_PLAYER_ID"))
                    {
                        Debug.Log("Device i Google play sou stejne tak nalogujem radsi pres device");
                        AuthenticatePlayerWithDeviceID();
                    }
                    else
                    {
                        Debug.Log("Device Id je jine, tak kdyz si prejes, logujem te pres Google Play ");
                        AuthenticateWithGooglePlay();
  
                    }
                }
            }
        }
    }

    #region GamesparksScripts

    /// <summary>
    /// Every branch first checks GameInfoManager.AllDataLoaded. Messages that arrive before the
    /// first full load are dropped and are not queued. ExtCodes that match no branch are ignored.
    /// </summary>
    private void OnScriptMessage(ScriptMessage _message)
    {
         if (GameInfoManager.instance.AllDataLoaded)
        {
            Debug.Log(" : Message prisla!! : ");

            // The server sends a full encounter snapshot. It is parsed, tagged with who hit it and
            // for how much, and then handed to GameInfoManager to replace the local copy.
            if (_message.ExtCode == "EncounterDamageInflictedMessage")
            {
                //Player Recieves encounter with Updated Info
                EncounterInfo newEncounterInfo = ParseEncounterInfo(_message.Data.GetGSData("encounterData"));

                //Create RecentAttackInfo of who inflicted damage
                newEncounterInfo.RecentAttack = new EncounterInfo.RecentAttackInfo(_message.Data.GetString("whoId"), _message.Data.GetString("who"), (int)_message.Data.GetInt("damage"));

                Debug.Log("<color=\"yellow\">" + newEncounterInfo.RecentAttack.PlayerName + "</color> inflicted : <color=\"yellow\">" + newEncounterInfo.RecentAttack.DamageDone + "</color> damage to enemy <color=\"yellow\">" + Utils.GetLocalizedText("CardName", newEncounterInfo.EnemyID.ToString()) + "</color>");
                // The remaining health is HealthMax minus HealthLost. For example, 1000 max with
                // 250 lost logs 750.
                Debug.Log("Zbyva mi jeste " + ((int)newEncounterInfo.HealthMax - (int)newEncounterInfo.HealthLost) + " zivota");

                ImmortalUIManager.instance.NotificationPanel.Show("<color=\"yellow\">" + _message.Data.GetString("who") + "</color> inflicted : <color=\"yellow\">" + _message.Data.GetInt("damage").Value.ToString(Utils.MyStringFormat) + "</color> DMG to <color=\"yellow\">" + Utils.GetLocalizedText("CardName", newEncounterInfo.EnemyID.ToString()).ToUpper() + "(LVL " + newEncounterInfo.Level + ")</color>", 3);

                // A non-empty FinishedById means the enemy died with this hit, so a second notice
                // is shown after the damage notice.
                if (newEncounterInfo.FinishedById != string.Empty)
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("<color=\"yellow\">" + Utils.GetLocalizedText("CardName", newEncounterInfo.EnemyID.ToString()).ToUpper() + "(LVL " + newEncounterInfo.Level + ")</color> has been killed", 3);
                }
                    GameInfoManager.instance.UpdateEncounter(newEncounterInfo);
            }
            else if(_message.ExtCode == "ItemSentMessage")
            {


                ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("who") + " sent you a gift!", 3);

                // Only a flag is set here and no inbox reload happens on this line. Listeners are
                // told through OnInboxItemRecieved.
                GameInfoManager.instance.PlayerInbox.IsInboxDirty = true;

                if (OnInboxItemRecieved != null)
                    OnInboxItemRecieved();

            }
            else if (_message.ExtCode == "CurseCastMessage")
            {

                ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("who") + " casted a " + _message.Data.GetString("class") + "curse on " + _message.Data.GetString("enemyName") + _message.Data.GetString("enemyLevel"), 3);
            }
            else if (_message.ExtCode == "InboxMessageSent")
            {

                GameInfoManager.instance.PlayerInbox.IsInboxDirty = true;

                // NONE is the fallback. If "messageType" is missing or names no enum member,
                // Enum.Parse throws, the catch leaves NONE, and the switch shows nothing. The
                // inbox flag and the listeners still fire, though. Enum.Parse is case-sensitive
                // here and also accepts numeric strings.
                PlayerInbox.MESSAGE_TYPE type = PlayerInbox.MESSAGE_TYPE.NONE;

                try
                {
                    type = (PlayerInbox.MESSAGE_TYPE) System.Enum.Parse(typeof(PlayerInbox.MESSAGE_TYPE), _message.Data.GetString("messageType"));
                }
                catch(System.Exception)
                {

                }

                switch (type)
                {
                    case PlayerInbox.MESSAGE_TYPE.GUILD_PROMOTION:
                            ImmortalUIManager.instance.NotificationPanel.Show("You have been promoted!", 3);

                        break;
                    case PlayerInbox.MESSAGE_TYPE.GUILD_DEMOTION:
                            ImmortalUIManager.instance.NotificationPanel.Show("You have been demoted!", 3);

                        break;
                    case PlayerInbox.MESSAGE_TYPE.GUILD_APPLY_TO_JOIN:
                            ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("who") + " applied to join your guild!", 3);

                        break;
                    case PlayerInbox.MESSAGE_TYPE.GUILD_INVITATION:
                            ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("who") + " send you a guild invitation!", 3);

                        break;
                    // Once an application to join a guild is accepted, the player's guild
                    // membership changes, so the guild promo deal is withdrawn and all data is
                    // loaded again from the server.
                    case PlayerInbox.MESSAGE_TYPE.GUILD_APPLY_TO_JOIN_ACCEPTED:
                            ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("who") + " accepted your guild appliance!", 3);
                            AssetManager.instance.PromoDealsManager.RemoveCustomPromoDeal(PROMO_DEAL.PROMO_DEAL_GUILD);
                            Debug.Log("GuildMembership changed");
                            instance.ReloadAllDataFromGamesparks();

                        break;

                }

                if (OnInboxItemRecieved != null)
                    OnInboxItemRecieved();
            }

            else if (_message.ExtCode == "GuildMarketItemCanceled")
            {
                // The wording depends on whether the canceller is the player, matched by display
                // name. Either way, the offered item count is added back to the local inventory.
                if (_message.Data.GetString("who") == GameInfoManager.instance.PlayerInfo.PlayerName)
                {

                    ImmortalUIManager.instance.NotificationPanel.Show("Your Guild Market offer has been canceled!", 3);
                }
                else
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("<color=\"green\">" + _message.Data.GetString("who") + "</color> canceled your Guild Market offer!", 6);
                }

                Debug.Log("_message.Data.GetString (\"itemId\"):" + _message.Data.GetString("itemId") + "_message.Data.GetInt(\"count\").Value :" + _message.Data.GetInt("count").Value);

                GameInfoManager.instance.PlayerItems.AddItem(
                new GameItems.GameItem(_message.Data.GetString("itemId"), (int)_message.Data.GetInt("count"))
                    );

                if (OnGuildMarketItemCanceledMessageArrived != null)
                    OnGuildMarketItemCanceledMessageArrived();

            }
            else if (_message.ExtCode == "DailyStagedRewardSend")
            {
                ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("who") + " sent you a reward!", 3);

                // The reward is appended to the local list using the server's end date, with both
                // of the other constructor values set to zero.
                GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DailyStagedRewards.DailyStagedRewardList.Add(
                     new DailyStagedRewards.DailyStagedReward(
                         _message.Data.GetString("dailyStagedRewardId"),
                         (long)_message.Data.GetLong("endDate"), 0, 0
                         )
                    );

                if (OnDailyStagedRewardRecieved != null)
                    OnDailyStagedRewardRecieved();
            }
            else if (_message.ExtCode == "AdminMessage")
            {

                ImmortalUIManager.instance.NotificationPanel.Show("ADMIN: " + _message.Data.GetString("message"), Color.red, 8);
            }
            else if (_message.ExtCode == "ForceRestartClient")
            {
                // A reload happens only when the server's database version is strictly newer. For
                // example, server 12 against local 11 reloads, while 11 against 11 does nothing.
                int serverDatabaseVersion = (int)_message.Data.GetInt("databaseVersion");
                if (serverDatabaseVersion > (int)GameInfoManager.instance.ServerDefinitions.DatabaseVersion)
                {
                    ReloadAllDataFromGamesparks();
                }
            }
            else if (_message.ExtCode == "ForceQuitApplicationClient")
            {
                // Application.Quit has no effect inside the Unity editor, so this branch only
                // closes built players.
                Application.Quit();
            }
            else if (_message.ExtCode == "GuildKickedMessage")
            {
                // When the kicked player is the local player, the guild data is cleared, and if
                // the guild panel is open the UI switches to the store. Otherwise only that member
                // is removed from the local guild list.
                if (_message.Data.GetString("playerId") == GameInfoManager.instance.PlayerInfo.PlayerID)
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("You have been kicked out of the Guild!", Color.red, 8);

                    GameInfoManager.instance.PlayerInfo.GuildInfo  = null;

                    if (ImmortalUIManager.instance.ActiveMainPanelType == ImmortalUIManager.TRANSITION_TYPE.OPEN_GUILD)
                    {
                        ImmortalUIManager.instance.StoreButton_Clicked();
                    }
                }
                else
                {
                    ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("playerName") + " have been kicked out of the Guild!", 3);
                    GameInfoManager.instance.PlayerInfo.GuildInfo.RemoveMember(_message.Data.GetString("playerId"));
                }

            }
            else if (_message.ExtCode == "RalliedToEncounter")
            {
                // Rallies sent by the local player are ignored. For others, the player's encounter
                // list is fetched again and passed through OnGetEncounters into GameInfoManager.
                if (_message.Data.GetString("whoId") != GameInfoManager.instance.PlayerInfo.PlayerID)
                {
                    ImmortalUIManager.instance.NotificationPanel.Show(_message.Data.GetString("who") + " rallied you to <color=\"green\">" + Utils.GetLocalizedText("CardName", _message.Data.GetString("enemyId")).ToUpper() + "(" + _message.Data.GetInt("level") + ")</color>!", 6);
                    GetMyEncounters(OnGetEncounters);
                }
            }
            else if (_message.ExtCode == "GuildmemberLoggedIn")
            {
                if (_message.Data.GetString("whoId") != GameInfoManager.instance.PlayerInfo.PlayerID)
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("<color=\"lightblue\">" + _message.Data.GetString("who") + "</color> has just woken up!", 2);
                    // GetGuildMember can return null for someone not in the local list, and then
                    // only the notice is shown. LastLoginDate is taken from the device's UTC
                    // clock, not from the server.
                    GuildmemberInfo member = GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(_message.Data.GetString("whoId"));
                    if(member != null)
                    {
                        member.IsOnline = true;
                        member.LastLoginDate = System.DateTime.UtcNow;
                    }

                }
            }
            else if (_message.ExtCode == "GuildmemberLoggedOut")
            {
                if (_message.Data.GetString("whoId") != GameInfoManager.instance.PlayerInfo.PlayerID)
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("<color=\"lightblue\">" + _message.Data.GetString("who") + "</color> has fallen asleep!", 2);
                    GuildmemberInfo member = GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(_message.Data.GetString("whoId"));
                    if (member != null)
                    {
                        member.IsOnline = false;
                    }
                }
            }
            else if (_message.ExtCode == "GuildmemberJoinedGuild")
            {
                if (_message.Data.GetString("whoId") != GameInfoManager.instance.PlayerInfo.PlayerID)
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("<color=\"red\">" + _message.Data.GetString("who") + "</color> has joined our Guild!", 6);
                    // A new member is not added locally. Instead the whole guild is fetched again
                    // by the player's own GuildID, and OnMyGuildInfoRetrieved receives the result.
                    GetGuild(GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID, OnMyGuildInfoRetrieved);
                }
            }
            else if (_message.ExtCode == "GuildmemberLeftGuild")
            {
                if (_message.Data.GetString("whoId") != GameInfoManager.instance.PlayerInfo.PlayerID)
                {
                    ImmortalUIManager.instance.NotificationPanel.Show("<color=\"red\">" + _message.Data.GetString("who") + "</color> has left our Guild!", 6);
                    // A member who is missing from the local list is skipped, so a repeated leave
                    // message removes nothing the second time.
                    GuildmemberInfo member = GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(_message.Data.GetString("whoId"));
                    if (member != null)
                    {
                        GameInfoManager.instance.PlayerInfo.GuildInfo.Members.Remove(member);
                    }

                }
            }

        }
    }

    /// <summary>
    /// Callback for the GetMyEncounters request sent from the rally branch. It passes the fresh
    /// list straight to GameInfoManager.
    /// </summary>
    private void OnGetEncounters(List<EncounterInfo> encounters)
    {
        GameInfoManager.instance.UpdateEncounters(encounters);
    }

    private void OnTeamChatMessage(TeamChatMessage _message)
    {

        if (_message.ScriptData != null)
        {
            Debug.Log("MESSAGE SCRIPT DATA: " + _message.JSONString);
        }
        else
        {
            Debug.Log("MESSAGE HAS NO SCRIPT DATA");
        }

        Debug.Log("MESSAGE SUMMARDY" + _message.Summary);

        // Only chat from the "GUILD" team type is stored. The timestamp is the soft server time
        // plus 10 seconds, not a time carried in the message.
        if (_message.TeamType == "GUILD")
        {
            GameInfoManager.instance.AddGuildMessage(new ChatMessageInfo(_message.Message, _message.Who, _message.FromId, GameInfoManager.instance.ServerTime.GetSoftTime().AddSeconds(10d)));
        }
    }

    private void GlobalRankChangedMessageHandler(GlobalRankChangedMessage _message)
    {
        Debug.Log("YOU HAVE BEEN BEATEN! \n " + _message.LeaderboardName + " : " + _message.Them.UserName);
    }

    private void AchievementMessageHandler(AchievementEarnedMessage _message)
    {

        Debug.Log("AWARDED ACHIEVEMENT \n " + _message.AchievementName);

        // The achievement message is handed to the notification panel as it is and formatted
        // there.
        ImmortalUIManager.instance.NotificationPanel.AddMessage(_message);
    }

    public void Start()
    {
    }

    //GOOGLE PLAY CONNECTION
    public void AuthenticateWithGooglePlay()
    {
        Debug.Log("Jdem nato : InitGooglePlayService");

        // The configuration is built and activated before Social.localUser is used. Activate makes
        // Play Games the active Social platform, so the Authenticate call below goes to Google
        // Play.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().RequestServerAuthCode(false).RequestIdToken().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        Debug.Log("Jdem Autentikovat Local usera : ");
        // Each stage pushes the loading bar forward. On the first-run path that happens three
        // times in total: here, before PlayGamesPlatformAuthenticate, and inside it.
        ImmortalUIManager.instance.LoadingScreen.PushLoadingBar();
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("Success! : " + GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
                string authCode = string.Empty;
                // The auth code already held is used when data has not loaded yet or the last
                // login was by device ID. After an earlier full load under Google Play, a fresh
                // code is requested instead.
                if (!GameInfoManager.instance.AllDataLoaded || PlayerPrefs.GetString("LOGGED_WITH") == "DEVICE_ID")
                {
                    Debug.Log(" Spoustime poprve ");
                    authCode = GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode();
                    Debug.Log("Success! : Social.localUser.Authenticate : AuthCode received: " + !string.IsNullOrEmpty(authCode));
                    Debug.Log("Username: " + Social.localUser.userName +
        "\nUser ID: " + Social.localUser.id +
        "\nIsUnderage: " + Social.localUser.underage);
                    Debug.Log("Jdem Autentikovat PlayGamesPlatform");
                    ImmortalUIManager.instance.LoadingScreen.PushLoadingBar();
                    PlayGamesPlatformAuthenticate(authCode);
                }
                else
                {

                    //Toto se stane hlavne po vypnuti appky - google play service je spusten jako prvni!
                    Debug.Log(" Hra uz byla spustena, vyzaduju si novy AuthCode ");
                    // The fresh code arrives asynchronously, so the GameSparks step is started
                    // from inside this callback and not after the call returns.
                    GooglePlayGames.PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, (code) => {
                        authCode = code;
                        Debug.Log("Code received: " + !string.IsNullOrEmpty(code));
                        PlayGamesPlatformAuthenticate(authCode);
                        return;
                    });
                }
            }
            else
            {
                Debug.Log("Cannot autenticate player, going to try authenticate with device ID");
                ImmortalUIManager.instance.NotificationPanel.Show("Cannot authenticate Google Play user!", 3);
            }
        });
    }

    /// <summary>
    /// Runs the Play Games Authenticate call, then builds and sends the GameSparks Google Play
    /// connect request inside its callback. The request is sent whatever status2 reports. The code
    /// sent is the authCode passed in, not the callback's own string.
    /// </summary>
    private void PlayGamesPlatformAuthenticate(string authCode)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool status2, string codeNotUsed) => {
            Debug.Log("Ok Success pri autentikaci s novym AuthCodem! : PlayGamesPlatform.Instance.Authenticate : AuthCode received: " + !string.IsNullOrEmpty(authCode));

            GooglePlayConnectRequest gpcRequest = new GooglePlayConnectRequest();
            Debug.Log("Status: " + status2);
            Debug.Log("Code received: " + !string.IsNullOrEmpty(authCode));
            Debug.Log("codeNotUsed received: " + !string.IsNullOrEmpty(codeNotUsed));
            gpcRequest.SetCode(authCode);
            gpcRequest.SetDisplayName(Social.localUser.userName);
            gpcRequest.SetRedirectUri("https://www.gamesparks.com/oauth2callback");
            ImmortalUIManager.instance.LoadingScreen.PushLoadingBar();
            Debug.Log("CLIENT VERISON: " + Application.version);
            // The version is inserted as a JSON string. For example, version 1.5.2 becomes
            // {"clientVersionAndroid":"1.5.2"}.
            gpcRequest.SetScriptData(new GSRequestData(" {\"clientVersionAndroid\":\""+Application.version +"\"}"));
            // The server's reply goes to AuthenticateWithGooglePlayCallback, which finishes the
            // login.
            gpcRequest.Send(AuthenticateWithGooglePlayCallback);
        });
    }
    #endregion

    #endregion

    #region BasicLevel1Post&GetMethods

    #endregion
}
