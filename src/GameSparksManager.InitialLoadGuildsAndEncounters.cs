/*
 * Loads the player's account, guild and guild chat from GameSparks during start-up, and sends the
 * guild and encounter requests the game needs later. Most public request methods store the
 * caller's callback in a field of the partial class and send a GameSparks request whose handler
 * parses the response and invokes that stored callback, so a second call of the same kind before
 * the first answer overwrites the callback and both answers reach the later caller. Start-up is
 * coordinated through the EverythingLoaded_ flags: account details lead to GetGuild, the guild
 * response leads to GetGuildChatHistory, and each of these handlers sets its flag and calls
 * EverythingIsLoaded, which finishes the load once every flag is set.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Requests;
using LegendaryGlobals;

public partial class GameSparksManager : MonoBehaviour
{
    #region Initial Load

    /// <summary>
    /// Handles the account details response: copies the currency balances and the player fields
    /// into GameInfoManager, then either starts the guild fetch or marks the guild steps done, and
    /// finally marks the player data loaded.
    /// </summary>
    private void GetUserAccountDataCallback(GameSparks.Api.Responses.AccountDetailsResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Account Details Found..." + response.JSONString);
            Debug.Log("Account Details Found Script data..." + response.ScriptData.JSON);

            // With a currency object in the response, each of the twelve currency types is read by
            // its own short code; without one, all twelve are passed 0 instead.
            if(response.Currencies != null)
            {
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.GEMS, response.Currencies.GetLong("GEMS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.GOLD, response.Currencies.GetLong("GOLD"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.ENERGY, response.Currencies.GetLong("ENERGY"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVENT_COINS, response.Currencies.GetLong("EVENT_COINS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVENT_WORLD_KEYS, response.Currencies.GetLong("EVENT_WORLD_KEYS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVENT_GUILD_KEYS, response.Currencies.GetLong("EVENT_GUILD_KEYS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVOLVE_COINS, response.Currencies.GetLong("EVOLVE_COINS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.VIP_POINTS, response.Currencies.GetLong("VIP_POINTS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.HONOR_COINS, response.Currencies.GetLong("HONOR_COINS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.MANA, response.Currencies.GetLong("MANA"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.DUNGEON_KEYS, response.Currencies.GetLong("DUNGEON_KEYS"));
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.DUNGEON_COINS, response.Currencies.GetLong("DUNGEON_COINS"));
            }
            else
            {
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.GEMS, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.GOLD, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.ENERGY, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVENT_COINS, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVENT_WORLD_KEYS, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVENT_GUILD_KEYS, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.EVOLVE_COINS, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.VIP_POINTS, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.MANA, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.HONOR_COINS, 0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.DUNGEON_KEYS,0);
                GameInfoManager.instance.PlayerCurrecy.VCSetByGS(LegendaryGlobals.VC_TYPE.DUNGEON_COINS,0);
            }

            // The nullable values read with .Value throw if the key is missing from the script
            // data. LastLoginDate in particular must be present.
            // IsNewPlayer comes only with the authentication and the extended data with its own
            // request: the new object keeps the old one's.
            GameInfoManager.instance.PlayerInfo = new PlayerInfo(response.UserId, response.DisplayName, true, response.ScriptData.GetLong("LastLoginDate").Value, response.ScriptData.GetInt("XP"), response.ScriptData.GetString("League"), response.ScriptData.GetInt("Division"),response.ScriptData.GetInt("RecordBattleLog")) { IsNewPlayer = GameInfoManager.instance.PlayerInfo.IsNewPlayer, PlayerDataExtended = GameInfoManager.instance.PlayerInfo.PlayerDataExtended };

            // A non-empty guild ID starts GetGuild with OnMyGuildInfoRetrieved, and the guild info
            // and guild chat flags are then set by the guild and chat handlers. An empty ID means
            // no guild, so guild info is cleared and both guild flags are set here, because
            // neither request will follow.
            string guildId = response.ScriptData.GetString("Guild");
            if (guildId != string.Empty)
            {
                GetGuild(guildId, OnMyGuildInfoRetrieved);
            }
            else
            {
                GameInfoManager.instance.PlayerInfo.GuildInfo = null;

                EverythingLoaded_GuildInfo = true;
                EverythingLoaded_GuildChat = true;
                EverythingIsLoaded();
            }

            // Set after the guild branch, so in the guild-less case EverythingIsLoaded runs twice
            // in this handler and advances the loading bar once per run.
            EverythingLoaded_PlayerData = true;
            EverythingIsLoaded();
        }
        else
        {
            // On failure no value is stored and no flag is set, so start-up cannot complete from
            // this response.
            Debug.Log("Error Retrieving Account Details...");
        }
    }

    /// <summary>
    /// Sends a log event whose key is the given short code; the client does nothing else, and the
    /// handler only logs whether the server reported errors.
    /// </summary>
    public void AwardAchievement(string _eventShortCode )
    {
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey(_eventShortCode);
        request.Send(AwardAchievementCallback);
    }

    public void AwardAchievementCallback(GameSparks.Api.Responses.LogEventResponse response)
    {
        if (!response.HasErrors)
        {

            Debug.Log("Achievement should be awarded! " );
        }
        else
        {
            Debug.Log("Error Awarding Achievement ...");

        }
    }

    #endregion

    #region Guilds

    /// <summary>
    /// Lists at most 30 teams of type GUILD; the handler only writes each team's ID, owner, name
    /// and type to the log and stores nothing.
    /// </summary>
    public void GetGuilds()
    {
        GameSparks.Api.Requests.ListTeamsRequest request = new GameSparks.Api.Requests.ListTeamsRequest();
        request.SetTeamTypeFilter("GUILD");
        request.SetEntryCount(30);
        request.Send(GetGuildsCallback);
    }
    private void GetGuildsCallback(GameSparks.Api.Responses.ListTeamsResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("guild list returned! ");
            foreach (GameSparks.Api.Responses.ListTeamsResponse._Team team in response.Teams)
            {
                Debug.Log("Guild: " + team.TeamId+" Guildmaster - "+team.Owner.DisplayName);
                Debug.Log("Name: " + team.TeamName + " Type - " + team.TeamType);
            }
        }
        else
        {
            Debug.Log("Error retrievening guilds : ");
            PrintErrors(response.Errors);
        }
    }

    /// <summary>
    /// Drops the team whose ID is the current guild's GuildID, so PlayerInfo.GuildInfo must be set
    /// before the call. The optional callback is kept in a field until the response arrives.
    /// </summary>
    public void DropGuild(Action<bool> OnDropGuild = null)
    {

        this.OnDropGuild = OnDropGuild;

        GameSparks.Api.Requests.DropTeamRequest request = new GameSparks.Api.Requests.DropTeamRequest();
        request.SetTeamType("GUILD");
        request.SetTeamId(GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID);
        request.Send(DropGuildCallback);
    }
    /// <summary>
    /// Logs the outcome, then passes true to the stored callback when there are no errors and false
    /// otherwise; with no callback stored only the log is written. The join, leave and create
    /// handlers below follow the same pattern.
    /// </summary>
    public void DropGuildCallback(GameSparks.Api.Responses.DropTeamResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Guild Dropped! ");

        }
        else
        {
            Debug.Log("Error dropping guild : ");
            PrintErrors(response.Errors);
        }
        if (OnDropGuild != null) OnDropGuild(!response.HasErrors);
    }

    /// <summary>
    /// The argument named _guildName is sent as the team ID. Guilds made by CreateGuild use one
    /// string for both ID and name, so for them the name and the ID are the same value.
    /// </summary>
    public void JoinGuild(string _guildName, Action<bool> OnJoinGuild = null)
    {
        this.OnJoinGuild = OnJoinGuild;

        GameSparks.Api.Requests.JoinTeamRequest request = new GameSparks.Api.Requests.JoinTeamRequest();
        request.SetTeamType("GUILD");
        request.SetTeamId(_guildName);
        request.Send(JoinGuildCallback);
    }
    public void JoinGuildCallback(GameSparks.Api.Responses.JoinTeamResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Guild Joined! ");

        }
        else
        {
            Debug.Log("Error joining guild : ");
            PrintErrors(response.Errors);
        }
        if (OnJoinGuild != null) OnJoinGuild(!response.HasErrors);
    }

    /// <summary>
    /// Leaves the given team, with the same ID rule as JoinGuild.
    /// </summary>
    public void LeaveGuild(string _guildName, Action<bool> OnLeveGuild = null)
    {
        this.OnLeveGuild = OnLeveGuild;

        GameSparks.Api.Requests.LeaveTeamRequest request = new GameSparks.Api.Requests.LeaveTeamRequest();
        request.SetTeamType("GUILD");
        request.SetTeamId(_guildName);
        request.Send(LeaveGuildCallback);
    }
    public void LeaveGuildCallback(GameSparks.Api.Responses.LeaveTeamResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Guild Left! ");

        }
        else
        {
            Debug.Log("Error leaving guild : ");
            PrintErrors(response.Errors);
        }
        if (OnLeveGuild != null) OnLeveGuild(!response.HasErrors);
    }

    /// <summary>
    /// The single string _guildID is used as both team ID and team name. Description, nationality
    /// and recruitment type go to the server as script data under the keys description, nationality
    /// and recruitmentType, the same keys GetGuildCallback reads back from results_Data. Although
    /// OnCreateGuild has no default, the handler still checks it for null.
    /// </summary>
    public void CreateGuild(string _guildID, string _description, string _nationality, string _recruitmentType, Action<bool> OnCreateGuild)
    {
        this.OnCreateGuild = OnCreateGuild;

        GameSparks.Api.Requests.CreateTeamRequest request = new GameSparks.Api.Requests.CreateTeamRequest();
        request.SetTeamType("GUILD");
        request.SetTeamId(_guildID);
        request.SetTeamName(_guildID);


        IDictionary<string, System.Object> customdata = new Dictionary<string, System.Object>();
        customdata.Add("description", _description);
        customdata.Add("nationality", _nationality);
        customdata.Add("recruitmentType", _recruitmentType);
        GSRequestData eventData = new GSRequestData(customdata);
        request.SetScriptData(eventData);

        request.Send(CreateGuildCallback);
    }
    public void CreateGuildCallback(GameSparks.Api.Responses.CreateTeamResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Guild Created! ");

        }
        else
        {
            Debug.Log("Error creating guild : ");
            PrintErrors(response.Errors);
        }

        if (OnCreateGuild != null) OnCreateGuild(!response.HasErrors);
    }
    #endregion




    /// <summary>
    /// Called by every start-up handler after it sets its flag, and each call advances the loading
    /// bar whether or not the load is complete. Only when all nine flags are true does it hide both
    /// loading screens, tell GameInfoManager that the data arrived and clear every flag, so a later
    /// reload has to report each part again before it completes.
    /// </summary>
    private void EverythingIsLoaded()
    {

        ImmortalUIManager.instance.LoadingScreen.PushLoadingBar();

        // A part whose handler never sets its flag, such as account details that fail, keeps the
        // loading screen showing.
        if (EverythingLoaded_Authentication && EverythingLoaded_GuildInfo && EverythingLoaded_PlayerData
            && EverythingLoaded_ServerTime && EverythingLoaded_EventInfo
            && EverythingLoaded_PlayerInventory
            && EverythingLoaded_PlayerInbox && EverythingLoaded_GuildChat && EverythingLoaded_PlayerDataOther)
        {
            Debug.Log("!!!---All Data loaded from GS---!!! : " + GameInfoManager.instance.AllDataLoaded);

            //only when Everything is loaded
            ImmortalUIManager.instance.LoadingScreen.Hide();
            ImmortalUIManager.instance.LoadingScreen.HideInitLoading();

            // AllDataLoaded tells the first load from later ones: false leads to
            // AllDataFromGamesparksRetrieved, true to AllDataReloadedFromGamesparks.
            if (!GameInfoManager.instance.AllDataLoaded)
            {
                GameInfoManager.instance.AllDataFromGamesparksRetrieved();
            }
            else
            {
                GameInfoManager.instance.AllDataReloadedFromGamesparks();
            }

            //reset
            EverythingLoaded_Authentication = false;
            EverythingLoaded_GuildInfo = false;
            EverythingLoaded_GuildChat = false;
            EverythingLoaded_PlayerData = false;
            EverythingLoaded_ServerTime = false;
            EverythingLoaded_EventInfo = false;
            EverythingLoaded_PlayerInventory = false;
            EverythingLoaded_PlayerInbox = false;
            EverythingLoaded_PlayerDataOther = false;
        }
    }

    /// <summary>
    /// Start-up callback for GetGuild. It stores the result, null for a guild with no members or a
    /// failed request, before GetGuildCallback checks PlayerInfo.GuildInfo, so the chat fetch that
    /// follows uses this guild's ID. GetGuildCallback sets the same flag and calls
    /// EverythingIsLoaded again after this returns, so the loading bar advances twice for one guild
    /// response.
    /// </summary>
    private void OnMyGuildInfoRetrieved(GuildInfo _guildInfo)
    {
        GameInfoManager.instance.PlayerInfo.GuildInfo = _guildInfo;

        EverythingLoaded_GuildInfo = true;
        EverythingIsLoaded();
    }

    #region GuildMessages

    /// <summary>
    /// Sends a chat message to the current guild, so PlayerInfo.GuildInfo must be set. The callback
    /// takes no arguments and runs after both success and failure, so it signals only that the send
    /// finished.
    /// </summary>
    public void SendGuildMessage(string _msg, Action OnSendGuildMessage = null)
    {
        this.OnSendGuildMessage = OnSendGuildMessage;
        GameSparks.Api.Requests.SendTeamChatMessageRequest request = new GameSparks.Api.Requests.SendTeamChatMessageRequest();
        request.SetMessage(_msg);
        request.SetTeamType("GUILD");
        request.SetTeamId(GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID);
        request.Send(SendGuildMessageCallback);
    }
    private void SendGuildMessageCallback(GameSparks.Api.Responses.SendTeamChatMessageResponse response)
    {
        if (!response.HasErrors)
        {
            Debug.Log("Message sent! ");
        }
        else
        {
            Debug.Log("Error sending message ...");
        }
        if (OnSendGuildMessage != null) OnSendGuildMessage();
    }

    /// <summary>
    /// Asks for at most ServerDefinitions.MaxGuildChatMessages messages of the current guild and
    /// requires PlayerInfo.GuildInfo. Its handler sets the guild chat flag, the last step of the
    /// guild part of start-up.
    /// </summary>
    public void GetGuildChatHistory()
    {
        GameSparks.Api.Requests.ListTeamChatRequest request = new GameSparks.Api.Requests.ListTeamChatRequest();
        request.SetEntryCount(GameInfoManager.instance.ServerDefinitions.MaxGuildChatMessages);
        request.SetTeamType("GUILD");
        request.SetTeamId(GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID);
        request.Send(GetGuildChatHistoryCallback);
    }
    private void GetGuildChatHistoryCallback(GameSparks.Api.Responses.ListTeamChatResponse response)
    {
        // The list is rebuilt on every response: on an error the stored chat becomes an empty
        // list, and the flag is still set so start-up is not held back by a failed chat fetch.
        List<ChatMessageInfo> ChatMessages = new List<ChatMessageInfo>();
        if (!response.HasErrors)
        {
            Debug.Log("Guild Messages history: ");
            foreach (GameSparks.Api.Responses.ListTeamChatResponse._ChatMessage messagaInfo in response.Messages)
            {
                // Inserting at index 0 reverses the server's order: messages returned as A, B, C
                // are stored as C, B, A. The send time comes from the "when" field of the base
                // data in milliseconds, read with .Value, so a message without it throws.
                ChatMessages.Insert(0, new ChatMessageInfo(messagaInfo.Message, messagaInfo.Who, messagaInfo.FromId, Utils.GetUTCDateTimeFromMiliseconds(messagaInfo.BaseData.GetDouble("when").Value)));
            }
        }
        else
        {
            Debug.Log("Error retrieving guild messages ...");
        }

        GameInfoManager.instance.GuildChatMessages = ChatMessages;

        EverythingLoaded_GuildChat = true;
        EverythingIsLoaded();
    }

    #endregion

    /// <summary>
    /// Asks the server script for random guilds. The attributes carry the number to return and the
    /// member limit from ServerDefinitions, the country filter (empty by default) and the name of
    /// the OPEN recruitment type.
    /// </summary>
    public void GetRandomGuilds(Action<List<BasicGuildInfo>> OnGetRandomGuilds, string countryFilter = "")
    {
        this.OnGetRandomGuilds = OnGetRandomGuilds;

        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("event_GetRandomGuilds");
        request.SetEventAttribute("GUILDS_COUNT", GameInfoManager.instance.ServerDefinitions.NumberOfRandomGuildsToReturnInGuildSearch);
        request.SetEventAttribute("LIMIT_BY_MEMBERS_COUNT", GameInfoManager.instance.ServerDefinitions.MaxGuildMembers);
        request.SetEventAttribute("COUNTRY_FILTER", countryFilter);
        request.SetEventAttribute("RECRUITMENT_TYPE", LegendaryGlobals.RECRUITMENT_TYPE.OPEN.ToString());

        request.Send(GetRandomGuildsCallback);
    }

    /// <summary>
    /// Each entry of results_Data holds the guild ID, recruitment type and nationality, plus an
    /// extraData list whose first element holds members, owner and creation value, so extraData
    /// must have at least one element. The recruitment type text must be a name of RECRUITMENT_TYPE
    /// for Enum.Parse to succeed. On an error the callback receives an empty list, not null.
    /// </summary>
    private void GetRandomGuildsCallback(GameSparks.Api.Responses.LogEventResponse response)
    {
        List<BasicGuildInfo> returnList = new List<BasicGuildInfo>();
        if (!response.HasErrors)
        {
            Debug.Log("Received guilds list from GameSparks..." + response.ScriptData.JSON);

            GSData guildsdataobj = response.ScriptData;
            List<GSData> guildsdatalist = guildsdataobj.GetGSDataList("results_Data");
            foreach (GSData guilddataObj in guildsdatalist)
            {
                string guildID = guilddataObj.GetString("guildID");
                string recruitmentType = guilddataObj.GetString("recruitmentType");
                List<GSData> extradataobj = guilddataObj.GetGSDataList("extraData");
                string nationality = guilddataObj.GetString("nationality");

                List<string> members = extradataobj[0].GetStringList("members");
                string owner = extradataobj[0].GetString("owner");
                string created = extradataobj[0].GetString("created");
                Debug.Log("GuildID: " + guildID + " | Recruitment Type: " + recruitmentType + " | Members Count: " + members.Count + " | Nationality: " + nationality);
                returnList.Add(new BasicGuildInfo(guildID, (RECRUITMENT_TYPE)System.Enum.Parse(typeof(RECRUITMENT_TYPE), recruitmentType), nationality, owner, members,created));
            }

        }
        else
        {
            Debug.Log("Error Loading guilds Data...");
            PrintErrors(response.Errors);
        }

        if (OnGetRandomGuilds != null) OnGetRandomGuilds(returnList);
    }


    /// <summary>
    /// Fetches one team of type GUILD by ID. The result goes to the stored callback and, during
    /// start-up, also drives the chat fetch and the guild info flag in GetGuildCallback.
    /// </summary>
    public void GetGuild(string _guilID, Action<GuildInfo> OnGetGuild = null)
    {
        Debug.Log("Nekdo zavolal get Guild!");
        this.OnGetGuild = OnGetGuild;

        GameSparks.Api.Requests.GetTeamRequest request = new GameSparks.Api.Requests.GetTeamRequest();
        request.SetTeamId(_guilID);
        request.SetTeamType("GUILD");
        request.Send(GetGuildCallback);
    }
    /// <summary>
    /// Builds a GuildInfo from the team response. Each team's owner is added first as Guildmaster
    /// with the flag true, then each other member with the flag false; all start with promotion
    /// SLAVE, which the promotions list in script data then overrides per player ID. If no team
    /// arrived, or the request failed, the empty member list turns the result into null.
    /// </summary>
    private void GetGuildCallback(GameSparks.Api.Responses.GetTeamResponse response)
    {
        GuildInfo guildInfo = new GuildInfo();
        if (!response.HasErrors)
        {
            Debug.Log("guild returned! "+ response.JSONString);

            foreach (GameSparks.Api.Responses.GetTeamResponse._Team team in response.Teams)
            {
                Debug.Log("team.Owner2" + team.Owner.ScriptData.JSON.ToString());
                
                DateTime owner_LastLogin;
                Debug.Log("team.Owner4" + team.Owner.ScriptData.GetDouble("LastLoginDate").ToString());
                // LastLoginDate comes in two forms. A nested object is read through its "$date"
                // string, parsed by DateTime.Parse and converted to UTC; otherwise the value is
                // read as a number, turned into text and passed to
                // Utils.GetUTCDateTimeFromMiliseconds.
                if(team.Owner.ScriptData.GetGSData("LastLoginDate") != null)
                {
                    
                    var owner_LastLogin_STR = team.Owner.ScriptData.GetGSData("LastLoginDate").GetString("$date");
                    owner_LastLogin = DateTime.Parse(owner_LastLogin_STR).ToUniversalTime();
                }
                else
                {
                    owner_LastLogin = Utils.GetUTCDateTimeFromMiliseconds(team.Owner.ScriptData.GetDouble("LastLoginDate").ToString());
                }

                guildInfo.GuildID = team.TeamId;
                GuildmemberInfo owner = new GuildmemberInfo(team.Owner.Id, team.Owner.DisplayName, owner_LastLogin, team.Owner.Online, LegendaryGlobals.GUILD_PROMOTION.SLAVE, true,team.Owner.ScriptData.GetString("PlayerPortraitId"),team.Owner.ScriptData.GetString("HeroClass"));
                guildInfo.Guildmaster = owner;
                guildInfo.AddMember(owner);

                foreach (GameSparks.Api.Responses.GetTeamResponse._Team._Player member in team.Members)
                {
                    // The owner was added above, so an entry with the owner's ID is skipped
                    // instead of being added a second time.
                    if (owner.PlayerID != member.Id)
                    {
                        DateTime member_LastLogin;
                        // Same two date forms as for the owner.
                        if (member.ScriptData.GetGSData("LastLoginDate") != null)
                        {
                            var member_LastLogin_STR = member.ScriptData.GetGSData("LastLoginDate").GetString("$date");
                            member_LastLogin = DateTime.Parse(member_LastLogin_STR).ToUniversalTime();
                        }
                        else
                        {
                            member_LastLogin = Utils.GetUTCDateTimeFromMiliseconds(member.ScriptData.GetDouble("LastLoginDate").ToString());
                        }

                        guildInfo.AddMember(new GuildmemberInfo(member.Id, member.DisplayName, member_LastLogin, member.Online, LegendaryGlobals.GUILD_PROMOTION.SLAVE, false, member.ScriptData.GetString("PlayerPortraitId"), member.ScriptData.GetString("HeroClass")));
                    }
                }



            }

            // Without script data the guild keeps GuildInfo's defaults for recruitment type,
            // country and description, and every member keeps promotion SLAVE.
            if (response.ScriptData != null)
            {
                GSData dataObj = response.ScriptData.GetGSData("results_Data");

                String recruitmentType = dataObj.GetString("recruitmentType");
                String description = dataObj.GetString("description");
                string nationality = dataObj.GetString("nationality");
                List<GSData> promotionlist = dataObj.GetGSDataList("promotions");
                string defaultid = string.Empty;
                string defaultpromotion = string.Empty;
                // Each promotion entry is matched by ID against every member. For example, an
                // entry whose id equals a member's PlayerID sets that member's Promotion to the
                // parsed value, while an id matching no member changes nothing. The promotion text
                // must be a name of GUILD_PROMOTION for Enum.Parse to succeed.
                foreach (GSData customData in promotionlist)
                {
                    defaultid = customData.GetString("id");
                    defaultpromotion = customData.GetString("promotion");


                    foreach (GuildmemberInfo memberOInfo in guildInfo.Members)
                    {
                        if (memberOInfo.PlayerID == defaultid)
                        {
                            memberOInfo.Promotion = (LegendaryGlobals.GUILD_PROMOTION)System.Enum.Parse(typeof(LegendaryGlobals.GUILD_PROMOTION), defaultpromotion);
                        }

                    }

                }

                // Parsed by name, so recruitmentType must be a name of RECRUITMENT_TYPE.
                guildInfo.Recruitment_Type = (LegendaryGlobals.RECRUITMENT_TYPE)System.Enum.Parse(typeof(LegendaryGlobals.RECRUITMENT_TYPE), recruitmentType);

                guildInfo.CountryId = nationality;
                guildInfo.Description = description;
            }
        }
        else
        {
            Debug.Log("Error retrievening guild : ");
            PrintErrors(response.Errors);
        }



        // No members means no usable guild: a failed request or a response without teams gives
        // null to the callback, and on start-up OnMyGuildInfoRetrieved stores that null as the
        // player's guild.
        if (guildInfo.Members.Count == 0)
        {
            guildInfo = null;
        }

        if (OnGetGuild != null) OnGetGuild(guildInfo);

        // Chat history is requested on the first load, or when a reload is in progress with
        // authentication already reported. Other guild refreshes update only the guild info. A
        // player left without guild info has no chat to fetch, so its flag is set instead.
        if (!GameInfoManager.instance.AllDataLoaded || EverythingLoaded_Authentication)
        {
            if (GameInfoManager.instance.PlayerInfo.GuildInfo != null)
            {
                GetGuildChatHistory();
            }
            else
            {
                EverythingLoaded_GuildChat = true;
            }
        }

        // Set on every GetGuild response, whoever asked for it; unless all other flags are also
        // set, EverythingIsLoaded then only advances the loading bar.
        EverythingLoaded_GuildInfo = true;
        EverythingIsLoaded();

    }

    /// <summary>
    /// Sends the join request as a log event carrying the encounter ID and the battle type's enum
    /// name. The callback gets the joined encounter parsed from results_Data, or null if the server
    /// reported errors.
    /// </summary>
    public void JoinEncounter(string _encounterId, LegendaryGlobals.BATTLE_TYPE _battleType, Action<EncounterInfo> OnJoinEncounter = null)
    {
        this.OnJoinEncounter = OnJoinEncounter;

        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("event_JoinEncounter");
        request.SetEventAttribute("encounterId", _encounterId);
        request.SetEventAttribute("battleType", _battleType.ToString());

        request.Send(JoinEncounterCallback);

    }

    private void JoinEncounterCallback(GameSparks.Api.Responses.LogEventResponse response)
    {
        EncounterInfo resultencounterInfo = null;
        if (!response.HasErrors)
        {
            Debug.Log("Encounter Joined..." + response.ScriptData.JSON);


            resultencounterInfo = ParseEncounterInfo(response.ScriptData.GetGSData("results_Data"));

        }
        else
        {
            Debug.Log("Error joining encounter...");
            PrintErrors(response.Errors);
        }

        if (OnJoinEncounter != null) OnJoinEncounter(resultencounterInfo);
    }

    /// <summary>
    /// Turns one encounter object into an EncounterInfo, or returns null for null input. Every
    /// integer, boolean and long field is read with .Value, so a missing key throws, while string
    /// and list fields are passed as read. The ID comes from the nested "_id" object's "$oid"
    /// string, and endTime, a millisecond count, becomes a UTC DateTime after a cast to double.
    /// </summary>
    private EncounterInfo ParseEncounterInfo(GSData encounterData)
    {


        if (encounterData != null)
        {
            //Damage records

            List<EncounterInfo.DamageDoneInfo> damageRecords = new List<EncounterInfo.DamageDoneInfo>();

            List<string> membersList = new List<string>();
            List<string> raliesList = new List<string>();
            List<string> abilitiesList = new List<string>();

            List<GSData> encounterRecords = encounterData.GetGSDataList("encounterRecords");
            membersList = encounterData.GetStringList("members");
            raliesList = encounterData.GetStringList("rallies");
            abilitiesList = encounterData.GetStringList("abilities");

            foreach (GSData recordInfo in encounterRecords)
            {

                // One DamageDoneInfo per record of encounterRecords, in the same order; damage,
                // attackCount and rewardClaimed must be present in each record.
                damageRecords.Add(new EncounterInfo.DamageDoneInfo(
                    recordInfo.GetString("id"),
                    recordInfo.GetString("name"),
                    recordInfo.GetInt("damage").Value,
                    recordInfo.GetInt("attackCount").Value,
                    recordInfo.GetBoolean("rewardClaimed").Value,
                    recordInfo.GetString("portraitId"),
                    recordInfo.GetString("heroClass")
                ));
            }


            EncounterInfo encounterInfo = new EncounterInfo(
                encounterData.GetGSData("_id").GetString("$oid"),
                encounterData.GetString("enemyId"),
                encounterData.GetString("status"),
                encounterData.GetInt("level").Value,
                encounterData.GetString("eventGroupType"),
                encounterData.GetString("battlePriceVCType"),
                encounterData.GetInt("battlePriceAmount").Value,
                encounterData.GetInt("battlePriceAmountStrong").Value,
                Utils.GetUTCDateTimeFromMiliseconds((double)encounterData.GetLong("endTime").Value),
                encounterData.GetString("foundById"),
                encounterData.GetString("foundByName"),
                encounterData.GetString("finishedById"),
                encounterData.GetString("MVPId"),
                encounterData.GetInt("membersMax").Value,
                encounterData.GetInt("healthMax").Value,
                encounterData.GetInt("healthLost").Value,
                abilitiesList,
                encounterData.GetInt("battleDuration").Value,
                encounterData.GetString("rewardId"),
                membersList,
                raliesList,
                damageRecords
            );

          
            return encounterInfo;
        }
        return null;
    }


    /// <summary>
    /// Asks the server script for _count random encounters; the callback gets a list that is empty,
    /// not null, when the request fails.
    /// </summary>
    public void GetRandomEncounters(int _count, Action<List<EncounterInfo>> OnGetRandomEncounters = null)
    {
        this.OnGetRandomEncounters = OnGetRandomEncounters;

        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("event_GetRandomEncounters");
        request.SetEventAttribute("count", _count);
        request.Send(GetRandomEncountersCallback);
    }

    private void GetRandomEncountersCallback(GameSparks.Api.Responses.LogEventResponse response)
    {
        List<EncounterInfo> returnList = new List<EncounterInfo>();
        if (!response.HasErrors)
        {
            Debug.Log("Received random encounters list from GameSparks..." + response.ScriptData.JSON);

            GSData encountersdataobj = response.ScriptData;
            List<GSData> encountersdatalist = encountersdataobj.GetGSDataList("results_Data");
            // Each results_Data entry goes through ParseEncounterInfo, so the same required fields
            // apply to every encounter; one entry missing a required field throws, and the
            // callback is then not called.
            foreach (GSData encounterDataObj in encountersdatalist)
            {
                returnList.Add(ParseEncounterInfo(encounterDataObj));
            }
        }
        else
        {
            Debug.Log("Error Loading encounters Data...");
            PrintErrors(response.Errors);
        }

        if (OnGetRandomEncounters != null) OnGetRandomEncounters(returnList);
    }


}
