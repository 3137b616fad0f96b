/*
 * Wraps GameSparks requests for login, startup data loading, inbox messages, guild actions,
 * rating, energy and leaderboards. Each login path (Google Play, device ID, username and password)
 * calls AuthenticationFinished on success. That method stores the player ID, starts the server
 * time, account, event and definition loads, and sets load flags as parts finish. Most request
 * methods store the caller's delegate in a class field, send a LogEventRequest keyed by an event
 * name, and let the matching callback log the result and call the stored delegate. A second call
 * before the first response replaces the stored delegate, so both responses go to the newer one.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public partial class GameSparksManager : MonoBehaviour {
 
 //Authenticate With Google Play
 private void AuthenticateWithGooglePlayCallback(AuthenticationResponse response) {
  // On success the player prefs record the Google Play user ID and that Google Play was the login
  // method, and are saved before the shared finish step runs.
  if (!response.HasErrors) {
   Debug.Log("User succesfully logged into Gamesparks using GooglePlay ID");
   PlayerPrefs.SetString("GOOGLE_PLAY_PLAYER_ID",response.UserId);
   PlayerPrefs.SetString("LOGGED_WITH","GOOGLE_PLAY");
   PlayerPrefs.Save();
   AuthenticationFinished(response);
  }
  else {
   PrintErrors(response.Errors);
Debug.Log("Google play auth failed...");
   // The panel's button runs OnReconnectClicked, which sends a new Google Play login, so a failed
   // login can be retried from this notification.
   ImmortalUIManager.instance.NotificationPanel.Show("Failed Google Play authentication ","Quit", OnReconnectClicked, 9999);
   // A denial is detected by the loginDenied key, but this branch also reads playerId, so it
   // expects both keys in the error data.
   if (response.Errors.BaseData.ContainsKey("loginDenied")) {
    AssetManager.instance.ShowLoginDeniedMessage(response.Errors.BaseData["loginDenied"].ToString(),response.Errors.BaseData["playerId"].ToString());
   }

  }
 }

 //OnReconnectClicked
 private void OnReconnectClicked() {
  Debug.Log("Ok, lets reconnect!");
  // Retries through the Google Play path only.
  AuthenticateWithGooglePlay();   
 }


 //Authenticate Player and send version
 public void AuthenticatePlayerWithPass(string _username, string _pass) {
  // The username and password go with the application version in script data, so the version
  // reaches the server together with the login.
  AuthenticationRequest authReq = new AuthenticationRequest();
  authReq.SetUserName(_username);
  authReq.SetPassword(_pass);
  Debug.Log("CLIENT VERISON: " + Application.version);
  // The version goes in as a JSON string, so a dotted version such as 1.2.3 stays valid JSON.
  authReq.SetScriptData(new GSRequestData(" {\"clientVersionAndroid\":\"" + Application.version + "\"}"));
  authReq.Send(AuthenticatePlayerWithPassCallback);
 }
	//Authenticate Player Callback
	private void AuthenticatePlayerWithPassCallback(AuthenticationResponse response) {
  // Success goes to the shared finish step, but unlike the Google Play and device paths nothing is
  // written to player prefs here. A login denial shows the denial message, and any other error is
  // only printed.
  if (!response.HasErrors) {
   Debug.Log("Player Authenticated...");
   AuthenticationFinished(response);

  }
  else if (response.Errors.BaseData.ContainsKey("loginDenied")) {
   AssetManager.instance.ShowLoginDeniedMessage(response.Errors.BaseData["loginDenied"].ToString(),response.Errors.BaseData["playerId"].ToString());
  }
  else {
   PrintErrors(response.Errors);
  }

 }

 // Load Then Player in App
 public void AuthenticationFinished(AuthenticationResponse response) {
// The log divides the value by 1000 with integer division, so 2500 prints as 2s; the next line
// stores the full value unchanged. GetLong returns a nullable, so reading Value expects the key to
// be in the script data.
Debug.Log("TIME PASSED: " + response.ScriptData.GetLong("timePassedForNextEnergy").Value / 1000 + "s");
  GameInfoManager.instance.ServerTime.TimePassedForNextEnergy = response.ScriptData.GetLong("timePassedForNextEnergy").Value;
  ImmortalUIManager.instance.LoadingScreen.Hide();
  GameInfoManager.instance.PlayerInfo.PlayerID = response.UserId;
  // NewPlayer is a nullable bool, and reading Value expects the response to have set it.
  GameInfoManager.instance.PlayerInfo.IsNewPlayer = response.NewPlayer.Value;
		// These four loads run asynchronously. Only the server time and event info loads take
		// callbacks here that set their flags, while the authentication flag is set right away.
		GetServerTimeFromGS(OnServerTimeRetrieved);
  GetUserAccountData();
  GetEventInfo(OnActiveEventInfoRetrieved);
  GetGameDefinitions();
  EverythingLoaded_Authentication = true;
  // EverythingIsLoaded is called here and again from each load callback, so the readiness check
  // reruns as each part finishes.
  EverythingIsLoaded();
 }

 #region Load Data From GameSparks
 /// <summary>
 /// Reloads all information from the server
 /// </summary>
 public void ReloadAllDataFromGamesparks() {
  // Repeats the load sequence of AuthenticationFinished after showing the loading screen, and sets
  // the authentication flag directly with no login request.
  ImmortalUIManager.instance.LoadingScreen.Show();
  GetServerTimeFromGS(OnServerTimeRetrieved);
  GetUserAccountData();
  GetEventInfo(OnActiveEventInfoRetrieved);
  GetGameDefinitions();
  EverythingLoaded_Authentication = true;
  EverythingIsLoaded();
 }

 /// <summary>
 /// Runs only for a server time the request returned; a failed request leaves the ServerTime flag
 /// unset.
 /// </summary>
 private void OnServerTimeRetrieved(ObscuredLong serverTime) {
  // The server time is first stored as the hard time, and the last login date is then read back as
  // the soft time from the same ServerTime object.
  GameInfoManager.instance.ServerTime.SetHardTime(serverTime);
  GameInfoManager.instance.PlayerInfo.LastLoginDate = GameInfoManager.instance.ServerTime.GetSoftTime();
  EverythingLoaded_ServerTime = true;
  EverythingIsLoaded();
 }
 private void OnActiveEventInfoRetrieved() {
  EverythingLoaded_EventInfo = true;
  EverythingIsLoaded();
 }
 #endregion
 /// <summary>
 /// /////////////////////////  EXTERNAL CLIENT METHODS
 /// </summary>


 public void GetServerTimeFromGS(System.Action<ObscuredLong> OnGetServerTime = null) {
  // Passing no delegate stores null, and the callback then notifies no one. A later call replaces
  // any delegate still waiting on an earlier response.
  this.OnGetServerTime = OnGetServerTime;
  LogEventRequest tempRequest = new LogEventRequest();
  tempRequest.SetEventKey("event_GetServerTime");
  tempRequest.Send(GetServerTimeCallback);
 }

 void GetServerTimeCallback(LogEventResponse response) {
  // The time callback runs only when the request succeeds; -1 never reaches it.
  long serverTime = -1;
  if (!response.HasErrors) {
   serverTime = response.ScriptData.GetLong("results_Data").Value;
  }
  else {
   Debug.LogError("Error retrieving Server Time...");
  }

		if(OnGetServerTime != null && !response.HasErrors) {
   OnGetServerTime(serverTime);
  }

 }

 public void GetLastTopLeaderboardEntriesLastEvent(System.Action<List<string>, List<string>> OnGetLastTopLeaderboardEntriesLastEvent) {
  this.OnGetLastTopLeaderboardEntriesLastEvent = OnGetLastTopLeaderboardEntriesLastEvent;

  LogEventRequest tempRequest = new LogEventRequest();
  tempRequest.SetEventKey("event_GetTopLeaderboardEntriesLastEvent");
  tempRequest.Send(GetLastTopLeaderboardEntriesLastEventCallback);
 }

 /// <summary>
 /// Both lists start empty, so on an error the stored delegate still runs and gets two empty lists.
 /// It cannot tell an error from an event with no top entries.
 /// </summary>
 void GetLastTopLeaderboardEntriesLastEventCallback(LogEventResponse response) {
  List<string> tempTopUsers = new List<string>();
  List<string> tempTopGuilds = new List<string>();
  if (!response.HasErrors) {
   Debug.Log(" Results retrieved! .. " + response.JSONString);
   // The returned string lists are copied into new List instances before being passed on.
   tempTopUsers = new List<string>(response.ScriptData.GetStringList("topPlayers"));
   tempTopGuilds = new List<string>(response.ScriptData.GetStringList("topGuilds"));
   Debug.Log("topPlayers:" + tempTopUsers.Count);
  }
  else {
   Debug.LogError("Error retrieving Top entries...");
  }

		if(OnGetLastTopLeaderboardEntriesLastEvent != null) {
   OnGetLastTopLeaderboardEntriesLastEvent(tempTopUsers, tempTopGuilds);
  }

 }


 /// <summary>
 /// ///////////////////////// PLAYER INBOX MESSAGE METHODS
 /// </summary>

 public void SendInboxMessage(PlayerInbox.MESSAGE_TYPE _messageType, string _message, string _guildId, string _playerUID, System.Action<bool> OnSendInboxMessage = null) {
  Debug.Log("Claiming Energy pool...");
  this.OnSendInboxMessage = OnSendInboxMessage;
  LogEventRequest tempRequest = new LogEventRequest();
  // The message type is sent as its enum name, with the message, guild ID and target player UID as
  // separate event attributes.
  tempRequest.SetEventAttribute("messageType", _messageType.ToString());
  tempRequest.SetEventAttribute("message", _message);
  tempRequest.SetEventAttribute("guildId", _guildId);
  tempRequest.SetEventAttribute("playerUID", _playerUID);
  tempRequest.SetEventKey("event_SendInboxMessage");
  tempRequest.Send(SendInboxMessageCallback);
 }

 void SendInboxMessageCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Inbox message send successfuly...");
  }
  else {
   PrintErrors(response.Errors);
   Debug.LogError("Error sending inbox message...");
  }

		if(OnSendInboxMessage != null) {
   // The delegate gets true only when the response has no errors; the guild, rating and curse
   // callbacks below follow the same rule.
   OnSendInboxMessage(response.HasErrors != true);
  }

 }
 public void AcceptApplyToJoin(string messageUID, System.Action<bool> OnAcceptApplyToJoin = null) {
  this.OnAcceptApplyToJoin = OnAcceptApplyToJoin;
  LogEventRequest tempRequest = new LogEventRequest();
  tempRequest.SetEventKey("event_ApplyToJoinAccepted");
  // The request to accept is named by the UID of its inbox message.
  tempRequest.SetEventAttribute("applyInboxMessageUID", messageUID);
  tempRequest.Send(AcceptApplyToJoinCallback);
 }

 void AcceptApplyToJoinCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log(" Apply to join accepted...");
  }
  else {
   PrintErrors(response.Errors);
   Debug.LogError("Error accpeting apply to join...");
  }

  if(OnAcceptApplyToJoin != null) {
   OnAcceptApplyToJoin(response.HasErrors != true);
  }
 }

 public void RemovePlayerInboxMessage(string messageUID, System.Action<bool> OnRemovePlayerInboxMessage = null) {
  this.OnRemovePlayerInboxMessage = OnRemovePlayerInboxMessage;
  LogEventRequest tempRequest = new LogEventRequest();
  // The message to remove is named by its UID, the same way as in AcceptApplyToJoin.
  tempRequest.SetEventKey("event_RemoveInboxMessage");
  tempRequest.SetEventAttribute("inboxMessageUID", messageUID);
  tempRequest.Send(RemovePlayerInboxMessageCallback);
 }

 void RemovePlayerInboxMessageCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log(" Player Inbox message removed...");
  }
  else {
   PrintErrors(response.Errors);
   Debug.LogError("Error removing inbox message...");
  }

		if(OnRemovePlayerInboxMessage != null) {
   OnRemovePlayerInboxMessage(response.HasErrors != true);
  }
 }


 /// <summary>
 /// ////////////////////////Rate Me post rank up
 /// </summary>

 public void RateMeButtonClicked(int _rateMeClicked, System.Action OnRateMeButtonClicked = null) {
  // The delegate takes no argument and runs after either outcome, so it only signals that a
  // response arrived, not that the click was recorded.
  this.OnRateMeButtonClicked = OnRateMeButtonClicked;
  LogEventRequest tempRequest = new LogEventRequest();
  tempRequest.SetEventKey("event_RateMeClicked");
  tempRequest.SetEventAttribute("rateButtonClicked", _rateMeClicked);
  tempRequest.Send(RateMeButtonClickedCallback);
 }

 void RateMeButtonClickedCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Rate me button clicked...");
  }
  else {
   PrintErrors(response.Errors);
   Debug.LogError("Error clicking rate me button...");
  }
		if(OnRateMeButtonClicked != null) {
   OnRateMeButtonClicked();
  }
 }

 public void RateMeRewardClaim(System.Action<bool> OnRateMeRewardClaim = null) {
  this.OnRateMeRewardClaim = OnRateMeRewardClaim;
  LogEventRequest tempRequest = new LogEventRequest();
  tempRequest.SetEventKey("event_RateMeClaimReward");
  tempRequest.Send(RateMeRewardClaimCallback);
 }

 void RateMeRewardClaimCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("RateMe Reward Gained...");
  }
  else {
   PrintErrors(response.Errors);
   Debug.LogError("Error getting Rateme reward...");
  }
  if(OnRateMeRewardClaim != null) {
   OnRateMeRewardClaim(response.HasErrors != true);
  }
 }


 /// <summary>
 /// /////////////////////////////////// Encounter Curse
 /// </summary>

 public void CastCurse(string encounterId, System.Action<bool> OnCastCurse = null) {
  this.OnCastCurse = OnCastCurse;
  LogEventRequest tempRequest = new LogEventRequest();
  tempRequest.SetEventKey("event_EncounterCastCurse");
  // Only the encounter ID is sent with the curse event.
  tempRequest.SetEventAttribute("encounterId", encounterId);
  tempRequest.Send(CastCurseCallback);
 }

 void CastCurseCallback(LogEventResponse response) {

  if (!response.HasErrors) {
   Debug.Log("Curse cast!");
  }
  else {
   Debug.LogError("Error casting curse...");
   PrintErrors(response.Errors);
  }

		if(OnCastCurse != null) {
   OnCastCurse(response.HasErrors != true);
  }
 }

 public void ClaimPooledEnergy(System.Action<int> OnClaimPooledEnergy = null) {
  Debug.Log("Claiming Energy pool...");
  this.OnClaimPooledEnergy = OnClaimPooledEnergy;
  LogEventRequest tempRequest = new LogEventRequest();
  tempRequest.SetEventKey("event_ClaimPooledEnergy");
  tempRequest.Send(ClaimPooledEnergyCallback);
 }

 void ClaimPooledEnergyCallback(LogEventResponse response) {
  // Zero is the value reported on an error, so a delegate sees the same 0 for a failed claim as
  // for a claim that gained no energy.
  int returnValue = 0;
  if (!response.HasErrors) {
   Debug.Log(" Claiming energy pool...");
   // energyGained is read as a nullable number and cast to int; reading Value expects the key in
   // the script data.
   returnValue = (int)response.ScriptData.GetInt("energyGained").Value;
  }
  else {
   Debug.LogError("Error claiming energy pool...");
  }



		if(OnClaimPooledEnergy != null) {
   OnClaimPooledEnergy(returnValue);
  }

 }



 /// <summary>
 /// Authenticates the player with device ID.
 /// </summary>
 public void AuthenticatePlayerWithDeviceID() {
  Debug.Log("Authenticating Player by DeviceID");

  // Logs in by device with the display name Guest and the same client version script data as the
  // password login.
  DeviceAuthenticationRequest deviceAuthenticationRequest = new DeviceAuthenticationRequest();
  deviceAuthenticationRequest.SetDisplayName("Guest");
  deviceAuthenticationRequest.SetScriptData(new GSRequestData(" {\"clientVersionAndroid\":\"" + Application.version + "\"}"));
  deviceAuthenticationRequest.Send(AuthenticatePlayerWithDeviceIDCallback);

 }

 /// <summary>
 /// Authenticates the player with device identifier callback.
 /// </summary>
 /// <param name="response">Response.</param>
 void AuthenticatePlayerWithDeviceIDCallback(AuthenticationResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Device Authenticated...");
   // Records DEVICE_ID as the login method and keeps the returned user ID under its own key, apart
   // from the Google Play ID.
   PlayerPrefs.SetString("LOGGED_WITH","DEVICE_ID");
   PlayerPrefs.SetString("DEVICE_PLAYER_ID",response.UserId);
   PlayerPrefs.Save();
   AuthenticationFinished(response);
  }
  else if (response.Errors.BaseData.ContainsKey("loginDenied")) {
   AssetManager.instance.ShowLoginDeniedMessage(response.Errors.BaseData["loginDenied"].ToString(),response.Errors.BaseData["playerId"].ToString());
  }
  else {
   PrintErrors(response.Errors);
  }

 }

 public void AuthenticatePlayerWithUserNameAndPassword() {
  // Passes the userName and password fields of this class to the password login.
  AuthenticatePlayerWithPass(userName, password);

 }

 public void ChangeName(string _newDisplayName, System.Action<bool> OnNameChanged = null) {
  this.OnNameChanged = OnNameChanged;
  // Uses ChangeUserDetailsRequest instead of a logged event, so its callback receives a
  // ChangeUserDetailsResponse.
  ChangeUserDetailsRequest changeRequest = new ChangeUserDetailsRequest();
  changeRequest.SetDisplayName(_newDisplayName);
  changeRequest.Send(ChangeNameCallback);
 }

 void ChangeNameCallback(ChangeUserDetailsResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Name Changed!");
  }
  else {
   PrintErrors(response.Errors);
  }
  if(OnNameChanged != null) {
   OnNameChanged(response.HasErrors != true);
  }
 }


 public void PurchaseIncreaseCardCapacity(System.Action<bool> OnPurchaseIncreaseCardCapacity = null) {
  this.OnPurchaseIncreaseCardCapacity = OnPurchaseIncreaseCardCapacity;
  LogEventRequest changeCapacityRequest = new LogEventRequest();
  changeCapacityRequest.SetEventKey("event_PurchaseIncreaseCardCapacity");
  changeCapacityRequest.Send(PurchaseIncreaseCardCapacityCallback);
 }

 void PurchaseIncreaseCardCapacityCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Capacity Increased ...");
  }
  else {
   // Error details are not printed here, nor in the promotion and leadership callbacks, only a
   // fixed log line.
   Debug.LogError("Error increasing capacity...");
  }

		if(OnPurchaseIncreaseCardCapacity != null) {
   OnPurchaseIncreaseCardCapacity(response.HasErrors != true);
  }
 }

 public void PromotePlayer(string _guildID, string _playerID, LegendaryGlobals.GUILD_PROMOTION _promotionFrom, LegendaryGlobals.GUILD_PROMOTION _promotionTo, bool IsPromoted, System.Action<bool> OnPromotePlayer = null) {
  this.OnPromotePlayer = OnPromotePlayer;
  LogEventRequest changeRequest = new LogEventRequest();
  changeRequest.SetEventKey("event_GuildPromote");
  changeRequest.SetEventAttribute("userId", _playerID);
  changeRequest.SetEventAttribute("promotionTo", _promotionTo.ToString());
  changeRequest.SetEventAttribute("promotionFrom", _promotionFrom.ToString());
  // The bool sets the direction sent to the server: true sends PROMOTION and false sends DEMOTION.
  // Both the from and to ranks go as enum names.
  changeRequest.SetEventAttribute("promotionType", IsPromoted ? "PROMOTION" : "DEMOTION");
  changeRequest.SetEventAttribute("guildId", _guildID);
  changeRequest.Send(PromotePlayerCallback);
 }

 void PromotePlayerCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Player promoted...");
  }
  else {
   Debug.LogError("Error promoting player...");
  }

		if(OnPromotePlayer != null) {
   OnPromotePlayer(response.HasErrors != true);
  }
 }

 public void GrantLeadership(string _guildID, string _playerID, System.Action<bool> OnGrantLeadership = null) {
  this.OnGrantLeadership = OnGrantLeadership;
  LogEventRequest changeRequest = new LogEventRequest();
  // Sends the guild and the player who is to receive leadership.
  changeRequest.SetEventKey("event_GrantGuildLeadership");
  changeRequest.SetEventAttribute("userId", _playerID);
  changeRequest.SetEventAttribute("guildId", _guildID);
  changeRequest.Send(GrantLeadershipCallback);
 }

 void GrantLeadershipCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Guild Leadership Changed...");
  }
  else {
   Debug.LogError("Error changing leadership...");
  }

		if(OnGrantLeadership != null) {
   OnGrantLeadership(response.HasErrors != true);
  }

 }

 public void KickPlayerFromGuild(string _guildID, string _playerID, System.Action<bool> OnKickPlayerFromGuild = null) {
  this.OnKickPlayerFromGuild = OnKickPlayerFromGuild;
  LogEventRequest changeRequest = new LogEventRequest();
  changeRequest.SetEventKey("event_KickPlayerFromGuild");
  changeRequest.SetEventAttribute("userId", _playerID);
  changeRequest.SetEventAttribute("guildId", _guildID);
  changeRequest.Send(KickPlayerFromGuildCallback);
 }

 void KickPlayerFromGuildCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Player Kicked...");
  }
  else {
   Debug.LogError("Error kicking player ...");
   PrintErrors(response.Errors);
  }

  if(OnKickPlayerFromGuild != null) {
   OnKickPlayerFromGuild(response.HasErrors != true);
  }
 }



 #region Random Manual Save / Load Logic
 /// <summary>
 /// Gold and gems go as integer attributes of SAVE_PLAYER_DATA. The callback only logs the result
 /// and has no delegate to report to.
 /// </summary>
 public void SavePlayerData(int _goldAmount, int _gemsAmount) {
  LogEventRequest changeRequest = new LogEventRequest();
  changeRequest.SetEventKey("SAVE_PLAYER_DATA");
  changeRequest.SetEventAttribute("GOLD", _goldAmount);
  changeRequest.SetEventAttribute("GEMS", _gemsAmount);
  changeRequest.Send(SavePlayerDataCallback);
 }

 void SavePlayerDataCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Player Saved To GameSparks...");
  }
  else {
   Debug.Log("Error Saving Player Data...");
  }
 }

 public void SaveDataNow() {
  // Unity's integer Random.Range leaves out the upper bound, so this saves gold from 10 to 4999
  // and gems from 5 to 99.
  SavePlayerData(UnityEngine.Random.Range(10, 5000), UnityEngine.Random.Range(5, 100));
 }

 public void SaveHonorPoints() {
  // Submits a random amount from 1 to 9, since the integer upper bound of 10 is left out.
  SaveHonorPointsToLeaderboards(UnityEngine.Random.Range(1, 10));
 }
 public void LoadHonorPoints() {
  LoadHonorPointsFromLeaderboards();
 }



 /// <summary>
 /// /// Clicked from UI trigger the event
 /// </summary>
 /// 
 public void AwardAchievementClicked() {
  // Awards the AWARD_VICTORY achievement through AwardAchievement.
  AwardAchievement("AWARD_VICTORY");
 }
 #endregion
 #region HonoPoint Leaderboard Logic
 /// <summary>
 /// Saves the honor points to leaderboards.
 /// </summary>
 /// <param name="_amount">Amount.</param>
 public void SaveHonorPointsToLeaderboards(int _amount) {
  LogEventRequest changeRequest = new LogEventRequest();
  changeRequest.SetEventKey("SUBMIT_HONOR_POINTS");
  // The amount goes as the integer HONOR_POINTS attribute of SUBMIT_HONOR_POINTS; the callback
  // only logs the result.
  changeRequest.SetEventAttribute("HONOR_POINTS", _amount);
  changeRequest.Send(SaveHonorPointsToLeaderboardsCallback);
 }
 /// <summary>
 /// Saves the honor points to leaderboards callback.
 /// </summary>
 /// <param name="response">Response.</param>
 public void SaveHonorPointsToLeaderboardsCallback(LogEventResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Score Posted Successfully...");
  }
  else {
   Debug.Log("Error Posting Score...");
  }
 }
 /// <summary>
 /// Loads the honor points from leaderboards.
 /// </summary>
 public void LoadHonorPointsFromLeaderboards() {
  LeaderboardDataRequest leaderboardRequest = new LeaderboardDataRequest();
  leaderboardRequest.SetLeaderboardShortCode("HONOR_POINTS");
  // Asks for up to 100 entries of the HONOR_POINTS leaderboard, which the callback logs one by
  // one.
  leaderboardRequest.SetEntryCount(100);
  leaderboardRequest.Send(LoadHonorPointsFromLeaderboardsCallback);
 }
 /// <summary>
 /// Loads the honor points from leaderboards callback.
 /// </summary>
 /// <param name="response">Response.</param>
 public void LoadHonorPointsFromLeaderboardsCallback(LeaderboardDataResponse response) {
  if (!response.HasErrors) {
   Debug.Log("Found Leaderboard Data...");
   foreach (LeaderboardDataResponse._LeaderboardData entry in response.Data) {
    // Rank is nullable and read through Value, and the score is read from the entry's JSON data
    // under HONOR_POINTS, so each entry is expected to carry both.
    int rank = (int)entry.Rank.Value;
    string playerName = entry.UserName;
    string score = entry.JSONData["HONOR_POINTS"].ToString();
    Debug.Log("Rank:" + rank + " Name:" + playerName + " \n Score:" + score);
   }
  }
  else {
   Debug.Log("Error Retrieving Leaderboard Data...");
  }
 }

 #endregion
 #region Account Logic
 /// <summary>
 /// Gets the user account data.
 /// </summary>
 public void GetUserAccountData() {
  AccountDetailsRequest tempRequest = new AccountDetailsRequest();
  // The account details request takes no parameters and no delegate; its response goes to
  // GetUserAccountDataCallback.
  tempRequest.Send(GetUserAccountDataCallback);
 }
 #endregion

}
