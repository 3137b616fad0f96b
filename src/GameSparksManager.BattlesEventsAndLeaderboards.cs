/*
 * Sends game actions and leaderboard or event queries to the GameSparks backend and turns the
 * replies into game objects. The actions are encounters, campaign missions, dungeons, revives,
 * damage, rewards, rallies, item sending and Google Play purchases. Each public method stores its
 * caller's delegate in an instance field and sends a request bound to a private callback. That
 * callback parses ScriptData or leaderboard entries, logs errors, then invokes the stored field.
 * Each operation has one field, so a second call before the first reply overwrites it and both
 * replies reach the latest delegate. Callbacks still invoke the delegate on error, with an empty
 * list, false or a default value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;
using DG.Tweening;

public partial class GameSparksManager : MonoBehaviour {
	

	///
	///Encouners
	/// 
	public void GetMyEncounters (System.Action<List<EncounterInfo>> OnGetMyEncounters)
	{
		// Stored before sending because GetMyEncountersCallback reads this field, not a captured
		// parameter, when the reply arrives.
		this.OnGetMyEncounters = OnGetMyEncounters;
		new LogEventRequest ()
			.SetEventKey ("event_GetMyEncounters")
			.Send (GetMyEncountersCallback);
	}

	void GetMyEncountersCallback (LogEventResponse response)
	{
		// Created before the error check so that on failure the caller still gets an empty,
		// non-null list rather than nothing.
		List<EncounterInfo> _encounterList = new List<EncounterInfo>();
		if (!response.HasErrors) {
			Debug.Log ("Received my encounters from GameSparks..." + response.ScriptData.JSON);

			GSData _resultData = response.ScriptData;

            // Reads the key results_Data, with an underscore; CreateEncounterCallback reads
            // resultsData instead, so the two replies are parsed under different keys.
            List<GSData> _listOfEncounters = _resultData.GetGSDataList("results_Data");

		foreach (GSData encounterData in _listOfEncounters) {
				_encounterList.Add (ParseEncounterInfo (encounterData));
			}
		} else {
			Debug.Log ("Error Loading my encounters Data...");
			PrintErrors (response.Errors);
		}

		//Events to send
		if (OnGetMyEncounters != null) {
			// Invoked on success and on error alike, so the caller can only see an empty list in
			// both the no-encounters and the failed cases.
			OnGetMyEncounters (_encounterList);
		}
	}

	///
	///CampaignMissionFinished
	/// 
	public void MissionFinished (ObscuredInt _campaignId, ObscuredInt _missionId, ObscuredInt _time, System.Action<GameItems> OnMissionFinished)
	{
		Debug.Log ("going to save mission: " + _missionId.ToString () + " campaign : " + _campaignId.ToString ());
		this.OnMissionFinished = OnMissionFinished;
		// ObscuredInt values are cast to plain int because the event attributes are sent as
		// ordinary numbers.
		new LogEventRequest ()
			.SetEventKey ("event_MissionFinished")
			.SetEventAttribute ("campaignId", (int)_campaignId)
			.SetEventAttribute ("missionId", (int)_missionId)
			.SetEventAttribute ("time", (int)_time)
			.Send (MissionFinishedCallback);
	}

	void MissionFinishedCallback (LogEventResponse response)
	{
        GameItems newItems = new GameItems();

        // Declared outside the loop but reassigned in both branches below, so no entry inherits
        // the previous entry's rarity.
        int rarity = 0;
		if (!response.HasErrors) {
			Debug.Log ("Mission Finished saved on server ..");

			List<GSData> _rewardList = response.ScriptData.GetGSDataList ("rewards_list");

			foreach (GSData _dataPart in _rewardList) {
                // Entries without a rarity key get 0; for example {itemId:"x", count:3} becomes
                // GameItem("x", 3, 0).
                if (_dataPart.ContainsKey("rarity"))
                {
                    rarity = _dataPart.GetInt("rarity").Value;
                }
                else
                {
                    rarity = 0;
                }
				// The (int) cast on the nullable GetInt result throws InvalidOperationException
				// when an entry has no count.
				newItems.Items.Add (new GameItems.GameItem (_dataPart.GetString ("itemId"), (int)_dataPart.GetInt ("count"), rarity));
			}

		} else {
			Debug.Log ("Error saving mission finished to server ..");
			PrintErrors (response.Errors);
		}
		if (OnMissionFinished != null) {
            // On error newItems is still the empty GameItems created above, so the caller receives
            // no items rather than null.
            OnMissionFinished(newItems);
		}
	}

	///
	///CampaignMissionStarted
	/// 
	public void StartMission (ObscuredInt _campaignId, ObscuredInt _missionId, System.Action<bool> OnStartMission)
	{
		this.OnStartMission = OnStartMission;
		new LogEventRequest ()
			.SetEventKey ("event_StartMission")
			.SetEventAttribute ("campaignId", (int)_campaignId)
			.SetEventAttribute ("missionId", (int)_missionId)
			.Send (StartMissionCallback);
	}

	void StartMissionCallback (LogEventResponse response)
	{
		if (!response.HasErrors) {
			Debug.Log ("Mission started!..");

		} else {
			Debug.Log ("Error starting mission ..");
			PrintErrors (response.Errors);
		}
		if (OnStartMission != null) {
			// Success is reported only as a bool; no data from the reply is passed on.
			OnStartMission (!response.HasErrors);
		}
	}

	///
	///DungeonFinished
	/// 
	public void DungeonFinished (LegendaryGlobals.DUNGEON_ID _dungeonId, ObscuredInt _missionId, System.Action<GameItems> OnDungeonFinished)
	{
		this.OnDungeonFinished = OnDungeonFinished;
		// Unlike StartMission, the dungeon is identified by the enum's name as a string, not by a
		// number.
		new LogEventRequest ()
			.SetEventKey ("event_DungeonFinished")
			.SetEventAttribute ("dungeonId", _dungeonId.ToString())
			.SetEventAttribute ("missionId", (int)_missionId)
			.Send (DungeonFinishedCallback);
	}

	void DungeonFinishedCallback (LogEventResponse response)
	{
        GameItems newItems = new GameItems();
		if (!response.HasErrors) {
			Debug.Log ("Dungeon Finished saved on server ..");

			List<GSData> _rewardList = response.ScriptData.GetGSDataList ("rewards_list");
			foreach (GSData _dataPart in _rewardList) {
				// Rarity is passed exactly as GetInt returns it, without the default of 0 that
				// MissionFinishedCallback applies when the key is absent.
				newItems.Items.Add (new GameItems.GameItem (_dataPart.GetString ("itemId"), (int)_dataPart.GetInt ("count"), _dataPart.GetInt ("rarity")));
			}

		} else {
			Debug.Log ("Error saving dungeon finished to server ..");
			PrintErrors (response.Errors);
		}
		if (OnDungeonFinished != null) {
            OnDungeonFinished(newItems);
		}
	}

	///
	///DungeonStarted
	/// 
	public void StartDungeon (LegendaryGlobals.DUNGEON_ID _dungeonId, ObscuredInt _missionId, System.Action<bool> OnStartDungeon)
	{
		this.OnStartDungeon = OnStartDungeon;
		new LogEventRequest ()
			.SetEventKey ("event_StartDungeon")
			.SetEventAttribute ("dungeonId", _dungeonId.ToString())
			.SetEventAttribute ("missionId", (int)_missionId)
			.Send (StartDungeonCallback);
	}

	void StartDungeonCallback (LogEventResponse response)
	{
		if (!response.HasErrors) {
			Debug.Log ("Dungeon started!..");

		} else {
			Debug.Log ("Error starting dungeon ..");
			PrintErrors (response.Errors);
		}
		if (OnStartDungeon != null) {
			// True only when the reply has no errors; the caller gets nothing else from the
			// server.
			OnStartDungeon (!response.HasErrors);
		}
	}

	///
	///CampaignDeathRevive
	/// 
	public void PayForCampaignDeathRevive (System.Action<bool> OnPayForCampaignDeathRevive)
	{
		this.OnPayForCampaignDeathRevive = OnPayForCampaignDeathRevive;
		// No attributes are sent; the server works out what to charge and what to revive from the
		// player's own state.
		new LogEventRequest ()
			.SetEventKey ("event_PayForCampaignDeathRevive")
			.Send (PayForCampaignDeathReviveCallback);
	}

	void PayForCampaignDeathReviveCallback (LogEventResponse response)
	{
		if (!response.HasErrors) {
			Debug.Log ("Death Revive Paid started!..");

		} else {
			Debug.Log ("Error paying for death revive ..");
			PrintErrors (response.Errors);
		}
		if (OnPayForCampaignDeathRevive != null) {
			// Reports whether the payment went through, so the caller can decide whether to
			// continue the run.
			OnPayForCampaignDeathRevive (!response.HasErrors);
		}
	}
	
	///
	///EncounterInflictDamage
	/// 
	public void EncounterInflictDamage (string _encounterId, int _damageDone, int _deckPower, System.Action OnEncounterInflictDamage = null, BattleHistoryLogJSON _battleHistoryLog = null)
	{
		// The delegate may be null, in which case the callback only logs.
		this.OnEncounterInflictDamage = OnEncounterInflictDamage;
		LogEventRequest _request = new LogEventRequest ();
		_request
			.SetEventKey ("event_EncounterSubmitDamage")
			.SetEventAttribute ("deckPower",_deckPower)
			.SetEventAttribute ("damage",_damageDone)
			.SetEventAttribute ("encounterId",_encounterId);
		// The battle log is serialized with ObjectToGSData only when the player's RecordBattleLog
		// option is YES; otherwise an empty string is sent, so the attribute is present in every
		// request.
		if (GameInfoManager.instance.PlayerInfo.RecordBattleLog == OptionsConstants.YesNo.YES) {
			_request.SetEventAttribute ("battleHistoryLog", ObjectToGSData(_battleHistoryLog));
		} else {
			_request.SetEventAttribute ("battleHistoryLog", string.Empty);
		}
		_request.Send (EncounterInflictDamageCallback);
	}

	void EncounterInflictDamageCallback (LogEventResponse response)
	{
		if (!response.HasErrors) {
			Debug.Log ("Damage inflicted ..");

		} else {
			Debug.Log ("Error Inflicting damage ..");
			PrintErrors (response.Errors);
		}
		if (OnEncounterInflictDamage != null) {
			// Invoked with no arguments whether the damage was accepted or not, so the caller
			// cannot tell the outcome from this delegate.
			OnEncounterInflictDamage ();
		}
	}


	///
	///ClaimEncounterReward
	/// 
	public void ClaimEncounterReward (string _encounterId, System.Action<bool> OnClaimEncounterReward = null)
	{
		this.OnClaimEncounterReward = OnClaimEncounterReward;
		new LogEventRequest ()
			.SetEventKey ("event_ClaimEncounterReward")
			.SetEventAttribute ("encounterId",_encounterId)
			.Send (ClaimEncounterRewardCallback);
	}

	void ClaimEncounterRewardCallback (LogEventResponse response)
	{
		if (!response.HasErrors) {
			Debug.Log ("Reward Claimed!");
		} else {
			Debug.Log ("Error Claiming reward...");
			PrintErrors (response.Errors);
		}
		if (OnClaimEncounterReward != null) {
			// True when the server accepted the claim; the rewards themselves are not read from
			// this reply.
			OnClaimEncounterReward (!response.HasErrors);
		}
	}



	///
	///RemoveFailedEncounter
	/// 
	public void RemoveFailedEncounter (string _encounterId, System.Action OnRemoveFailedEncounter = null)
	{
		this.OnRemoveFailedEncounter = OnRemoveFailedEncounter;
		new LogEventRequest ()
			.SetEventKey ("event_RemoveFailedEncounter")
			.SetEventAttribute ("encounterId",_encounterId)
			.Send (RemoveFailedEncounterCallback);
	}

	void RemoveFailedEncounterCallback (LogEventResponse response)
	{
		if (!response.HasErrors) {
			Debug.Log ("Encounter removed!");
		} else {
			Debug.Log ("Error removing encounter...");
			PrintErrors (response.Errors);
		}
		if (OnRemoveFailedEncounter != null) {
			// Like EncounterInflictDamage, this gives the caller no success flag.
			OnRemoveFailedEncounter ();
		}
	}
	///
	///CreateEncounter
	/// 
	public void CreateEncounter(System.Action<List<EncounterInfo>> OnCreateEncounter = null)
	{
		this.OnCreateEncounter = OnCreateEncounter;
		new LogEventRequest ()
			.SetEventKey ("event_CreateEncounter")
			.Send (CreateEncounterCallback);
	}

	void CreateEncounterCallback (LogEventResponse response)
	{
        // Created before the error check so the caller always gets a non-null list, empty on
        // failure.
        List<EncounterInfo> _encounterList = new List<EncounterInfo>();
		if (!response.HasErrors) {
            Debug.Log ("Encounter Created! : " + response.JSONString);

            // Reads resultsData without an underscore, unlike GetMyEncountersCallback's
            // results_Data; each entry goes through the same ParseEncounterInfo.
            List<GSData> _listOfEncounters = response.ScriptData.GetGSDataList("resultsData");
            foreach (GSData encounterData in _listOfEncounters)
            {
                Debug.Log("Pridavam Encounter!!");
                _encounterList.Add(ParseEncounterInfo(encounterData));
            }

		} else {
			Debug.Log ("Error Creating encounter...");
			PrintErrors (response.Errors);
		}
		if (OnCreateEncounter != null) {
            Debug.Log("Vracim encountery: " + _encounterList.Count.ToString());
            // The whole list is passed, not just the newly created encounter.
            OnCreateEncounter(_encounterList);
		}
	}

	///
	///LoadLeaderboards
	/// 
	public void LoadPlayersEventLeaderboards(string leaderboardShortCode, System.Action<bool,List<LeaderboardsPlayerInfo>> OnLoadPlayersEventLeaderboards)
	{
		this.OnLoadPlayersEventLeaderboards = OnLoadPlayersEventLeaderboards;
		Debug.Log ("Getting Leaderboard :" + leaderboardShortCode);
		// SetEntryCount(100) limits the reply to at most 100 entries from the top of the board.
		new LeaderboardDataRequest ()
			.SetLeaderboardShortCode (leaderboardShortCode)
			.SetEntryCount (100)
			.Send (LoadPlayersEventLeaderboardsCallback);
	}

	void LoadPlayersEventLeaderboardsCallback(LeaderboardDataResponse response)
	{
		List<LeaderboardsPlayerInfo> leaderboardsData = new List<LeaderboardsPlayerInfo>();
		if (!response.HasErrors) {
			Debug.Log ("Found Leaderboard Data..." + response.JSONString);
			// Declared outside the loop, but the else branch resets both values, so an entry
			// without a portrait does not keep the previous entry's portrait or class.
			string _playerAvatar = "NONE";
			string _playerClass = "NONE";
			foreach (GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData entry in response.Data) {

				// An entry with PLAYER_PORTRAIT also supplies PLAYER_CLASS; one without it is
				// shown with class NONE and portrait PORTRAIT_COMMON_1.
				if (entry.JSONData.ContainsKey ("PLAYER_PORTRAIT")) {
					_playerAvatar = entry.JSONData["PLAYER_PORTRAIT"].ToString ();
					_playerClass = entry.JSONData["PLAYER_CLASS"].ToString();
				} else {
					//Unknown player
					_playerClass = "NONE";
					_playerAvatar = "PORTRAIT_COMMON_1";
				}

				// SCORE and DIVISION are read through their string form and parsed with
				// long.Parse, so a value that is not a whole number throws FormatException; LEAGUE
				// is passed on as text.
				leaderboardsData.Add (
					new LeaderboardsPlayerInfo (
                        entry.UserId,
						entry.Country,
						entry.UserName,
						(int)entry.Rank,
						long.Parse(entry.JSONData["SCORE"].ToString()),
						entry.JSONData["LEAGUE"].ToString(),
						long.Parse(entry.JSONData["DIVISION"].ToString()),
						_playerAvatar,
						_playerClass
					)
				);
			}

		} else {
			// PrintErrors is not called here, so the player sees no notification; the caller gets
			// false and an empty list.
			Debug.Log ("Error Retrieving Leaderboard Data...");
		}

		//Events to send
		if (OnLoadPlayersEventLeaderboards != null) {
			OnLoadPlayersEventLeaderboards (!response.HasErrors, leaderboardsData);
		}

	}

	///
	///LoadGuildLeaderboards
	/// 
	public void LoadGuildEventLeaderboards(string leaderboardShortCode, System.Action<bool, List<LeaderboardsGuildInfo>> OnLoadGuildEventLeaderboards)
	{
		this.OnLoadGuildEventLeaderboards = OnLoadGuildEventLeaderboards;
		new LeaderboardDataRequest ()
			.SetLeaderboardShortCode (leaderboardShortCode)
			.SetEntryCount (100)
			.Send (LoadGuildEventLeaderboardsCallback);
	}

	void LoadGuildEventLeaderboardsCallback(LeaderboardDataResponse response)
	{
		List<LeaderboardsGuildInfo> leaderboardsData = new List<LeaderboardsGuildInfo>();
		if (!response.HasErrors) {
			Debug.Log ("Found Leaderboard Data..." + response.JSONString);
			// Each guild row takes its name from teamName and its score from the SUM-SCORE field,
			// parsed as long.
			foreach (GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData entry in response.Data) {
				
				leaderboardsData.Add (
					new LeaderboardsGuildInfo (
						entry.GetStringValue ("teamName"),
						entry.Country,
						(int)entry.Rank,
						long.Parse(entry.JSONData["SUM-SCORE"].ToString())
					)
				);
			}

		} else {
			Debug.Log ("Error Retrieving Leaderboard Data...");
		}

		//Events to send
		if (OnLoadGuildEventLeaderboards != null) {
			// The bool is false on error, and the list is then empty.
			OnLoadGuildEventLeaderboards (!response.HasErrors, leaderboardsData);
		}

	}


	///
	///Print Errors
	/// 
	void PrintErrors (GSData _errorsData)
	{
		string _printableErrors = string.Empty;
		// Each key and value pair in the errors object is shown as its own notification and log
		// line; for example {"error":"timeout"} gives "SERVER ERROR: error : timeout".
		foreach (KeyValuePair<string,object> _errorPart in _errorsData.BaseData) {
			// Reassigned, not appended, on each pass, so each notification carries only one error.
			_printableErrors = _errorPart.Key.ToString () + " : " + _errorPart.Value.ToString ();
			ImmortalUIManager.instance.NotificationPanel.Show ("SERVER ERROR: " + _printableErrors, 3);
			Debug.Log (_printableErrors);
		}
	}

	public void BuyGoodsGooglePlay(string signature, string purchaseData, System.Action<bool> OnBuyGooglePlay = null)
	{
		this.OnBuyGooglePlay = OnBuyGooglePlay;

		// The purchase signature and signed data are passed to GameSparks as given; the reply is a
		// BuyVirtualGoodResponse.
		new GooglePlayBuyGoodsRequest ()
			.SetSignature (signature)
			.SetSignedData (purchaseData)
			.Send (BuyGoodsGooglePlayCallback);
	}

	void BuyGoodsGooglePlayCallback(BuyVirtualGoodResponse response)
	{
		if (!response.HasErrors) {
			Debug.Log ("Item bought!..." + response.JSONString);
		} else {
			// No PrintErrors call here, so a failed purchase shows no notification; the caller
			// only gets false.
			Debug.Log ("Error Buying item!...");
		}

        //Events to send
        if (OnBuyGooglePlay != null) {
			OnBuyGooglePlay (!response.HasErrors);
		}

	}


	///
	///LoadGuildLeaderboards
	/// 
	public void LoadGuildSoloEventLeaderboards(string leaderboardShortCode, System.Action<bool, List<LeaderboardsPlayerInfo>> OnLoadGuildSoloEventLeaderboards)
	{
		// Uses a leaderboard short code like LoadPlayersEventLeaderboards but fills rows with
		// fixed values instead of reading portrait, class, league and division.
		this.OnLoadGuildSoloEventLeaderboards = OnLoadGuildSoloEventLeaderboards;
		Debug.Log ("Getting Leaderboard :" + leaderboardShortCode);
		new LeaderboardDataRequest ()
			.SetLeaderboardShortCode (leaderboardShortCode)
			.SetEntryCount (100)
			.Send (LoadGuildSoloEventLeaderboardsCallback);
	}

	void LoadGuildSoloEventLeaderboardsCallback(LeaderboardDataResponse response)
	{
		List<LeaderboardsPlayerInfo> leaderboardsData = new List<LeaderboardsPlayerInfo>();
		if (!response.HasErrors) {
			Debug.Log ("Found Leaderboard Data..." + response.JSONString);
			foreach (GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData entry in response.Data) {
				
				// League, portrait and class are set to "NONE" and division to -1 for every row,
				// since only rank, name, country and SCORE are read.
				leaderboardsData.Add (
					new LeaderboardsPlayerInfo (
						entry.UserId,
						entry.Country,
						entry.UserName,
						(int)entry.Rank,
						long.Parse(entry.JSONData["SCORE"].ToString()),
						"NONE",
						-1,
						"NONE",
						"NONE"
					)
				);
			}

		} else {
			Debug.Log ("Error Retrieving Leaderboard Data...");
		}

		//Events to send
		if (OnLoadGuildSoloEventLeaderboards != null) {
			OnLoadGuildSoloEventLeaderboards (!response.HasErrors, leaderboardsData);
		}

	}



	///
	///GetEventInfo
	/// 
	public void GetEventInfo(System.Action OnGetEventInfo = null)
	{
		this.OnGetEventInfo = OnGetEventInfo;
		new LogEventRequest ()
			.SetEventKey ("event_GetActiveEventInfo")
			.Send (GetEventInfoCallback);
	}

	void GetEventInfoCallback (LogEventResponse response)
	{
        if (!response.HasErrors) {
			Debug.Log ("Active event info retrieved!: " + response.JSONString);

			// League and division for the current and last event come from the top level of
			// ScriptData; the (int) casts throw if either division is missing.
			string _eventLeague = response.ScriptData.GetString ("League");
			string _eventLeagueLast = response.ScriptData.GetString("LeagueLast");

			int _eventDivision = (int)response.ScriptData.GetInt ("Division");
			int _eventDivisionLast = (int)response.ScriptData.GetInt ("DivisionLast");

			// Three blocks describe the current, the last and the next event; the next one has no
			// league or division of its own.
			GSData _eventData = response.ScriptData.GetGSData ("results_Data");
			GSData _eventDataLast = response.ScriptData.GetGSData ("results_Data_Last");
			GSData _eventDataNext = response.ScriptData.GetGSData ("results_Data_Next");


			// For the current and last events the order is name, eventNumber, affinity, but for
			// the next event it is name, affinity, eventNumber. Each .Value throws if that block
			// lacks the key.
			GameInfoManager.instance.EventInfo.SetEventInfo (
				_eventData.GetLong ("startTime").Value, _eventData.GetLong ("endTime").Value,
				_eventData.GetString ("name"), _eventData.GetInt("eventNumber").Value, _eventData.GetString ("affinity"), _eventDivision, _eventLeague,
                _eventDataLast.GetLong("startTime").Value, _eventDataLast.GetLong("endTime").Value,
                _eventDataLast.GetString("name"), _eventDataLast.GetInt("eventNumber").Value, _eventDataLast.GetString("affinity"), _eventDivisionLast, _eventLeagueLast,
                _eventDataNext.GetLong("startTime").Value, _eventDataNext.GetLong("endTime").Value,
                _eventDataNext.GetString("name"), _eventDataNext.GetString("affinity"), _eventDataNext.GetInt("eventNumber").Value
			);

            // Promo deals are read only from the current event block and added one by one to
            // EventInfo.
            if(_eventData.ContainsKey("promoDeals"))
            {
                List<string> _promoDeals = _eventData.GetStringList("promoDeals");
                for(int i=0; i< _promoDeals.Count; i++){
                    GameInfoManager.instance.EventInfo.AddPromoDeal(_promoDeals[i]);
                }
            }


		} else {
			Debug.Log ("Error getting active event info...");
			PrintErrors (response.Errors);
		}

		//Events to send
		if (OnGetEventInfo != null) {
			// Passes no data; the caller reads the result from GameInfoManager.instance.EventInfo,
			// which is filled only on success.
			OnGetEventInfo ();
		}
	}

	///
	///RallyAllies
	/// 
	public void RallyAllies(List<string> guildmembersId, bool isGuildRally, string EncounterId, System.Action<bool, List<string>> OnRallyAllies = null)
	{
		this.OnRallyAllies = OnRallyAllies;
		LogEventRequest _request = new LogEventRequest ();
		Debug.Log (SimpleObjectToGSData (guildmembersId).JSON);
		// The ID list is sent as GSData, and isGuildRally as the string "True" or "False" from
		// bool.ToString.
		_request
			.SetEventKey ("event_RallyAllies")
			.SetEventAttribute ("guildmembersId", SimpleObjectToGSData (guildmembersId))
			.SetEventAttribute ("isGuildRally", isGuildRally.ToString())
			.SetEventAttribute ("encounterId", EncounterId);
		
		_request.Send (RallyAlliesCallback);
	}

	void RallyAlliesCallback (LogEventResponse response)
	{
		List<string> _ralliedAllies = new List<string>();
		if (!response.HasErrors) {
			Debug.Log ("Allies Rallied!" + response.JSONString);

			// The server's list of allies that were actually rallied replaces the empty list; on
			// error the caller gets false and an empty list.
			_ralliedAllies = response.ScriptData.GetStringList ("ralliedAllies");

		} else {
			Debug.Log ("Error Rallying allies...");
			PrintErrors (response.Errors);
		}
		if (OnRallyAllies != null) {
			OnRallyAllies (!response.HasErrors, _ralliedAllies);
		}
	}


	///
	///SendItem
	/// 
	public void SendItems (SendItemsToPlayersJSON _SendItemsData, System.Action<bool, int> OnSendItems = null)
	{
		this.OnSendItems = OnSendItems;
		LogEventRequest _request = new LogEventRequest ();

		Debug.Log (ObjectToGSData (_SendItemsData).JSON);

		_request
			.SetEventKey ("event_SendItems")
			.SetEventAttribute ("playersJSON", ObjectToGSData(_SendItemsData));
        _request.Send(SendItemsCallback);
        // The loading screen is shown after sending; SendItemsCallback hides it first, on success
        // and on error alike, so each reply removes it.
        ImmortalUIManager.instance.LoadingScreen.Show();
    }

    void SendItemsCallback (LogEventResponse response)
	{
        ImmortalUIManager.instance.LoadingScreen.Hide();
        // Stays -1 when the request fails, so the caller can tell failure from a real result of 0.
        int _suma = -1;
		if (!response.HasErrors) {
			Debug.Log ("Items sent!");

            // .Value throws InvalidOperationException if the reply lacks result_Data, which would
            // skip the delegate call below.
            _suma = response.ScriptData.GetInt("result_Data").Value;

		} else {
			Debug.Log ("Error sending items...");
			PrintErrors (response.Errors);
		}
		if (OnSendItems != null) {
			OnSendItems (!response.HasErrors, _suma);
		}
	}
}
