/*
 * Handles the player info event response. On success it builds a PlayerInfo from named script data
 * fields; on errors it logs them. In both cases it passes the result, which is null on failure, to
 * any OnGetPlayerInfo listeners.
 */
using GameSparks.Core;
using UnityEngine;

using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using GameSparks;
using UnityEngine.Advertisements;

public partial class GameSparksManager : MonoBehaviour
{

	private void GetPlayerInfoCallback(LogEventResponse response){

		PlayerInfo playerInfo = null;

		if(!response.HasErrors){
			Debug.Log ("Player Info retrieved!" + response.JSONString);

			playerInfo = new PlayerInfo(
				response.ScriptData.GetString("PlayerId"), 
				response.ScriptData.GetString("PlayerName"), 
				response.ScriptData.GetBoolean("IsOnline").Value, 
				response.ScriptData.GetLong("LastLoginDate").Value, 
				response.ScriptData.GetInt("XP"), 
				response.ScriptData.GetString("League"), 
				response.ScriptData.GetInt("Division"),
				response.ScriptData.GetInt("RecordBattleLog")
			);
		}else{
			Debug.Log ("Cannot retrieve player info");
			PrintErrors(response.Errors);
		}

		// Listeners are invoked even after an error, so they receive a null PlayerInfo in that
		// case.
		if (OnGetPlayerInfo!=null)
		{
			OnGetPlayerInfo.Invoke(playerInfo);
		}


	}
}
