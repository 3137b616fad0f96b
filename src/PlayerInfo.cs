/*
 * Holds a player's identity, online state, XP and league placement, plus references to the
 * extended profile data and the guild. GetAllInfoFromGS starts a two-step reload through
 * GameSparksManager: the extended data arrives first, and only when it names a guild is the guild
 * fetched as well. The caller's callback is kept in a field and runs once the guild is loaded or
 * cleared, while OnExtendedDataReloaded fires earlier, as soon as the extended data alone is in.
 * The loading screen is shown before each request and hidden in the matching callback.
 */
using UnityEngine;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using System;
using CodeStage.AntiCheat.ObscuredTypes;



public class PlayerInfo
{

    public Action OnExtendedDataReloaded;

    public bool IsNewPlayer;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString PlayerID;

    private CodeStage.AntiCheat.ObscuredTypes.ObscuredString playerName;

    public bool IsOnline;

    public System.DateTime LastLoginDate;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt XP;

    public PlayerDataExtended PlayerDataExtended;

    public GuildInfo GuildInfo;

    public LegendaryGlobals.LEAGUE League;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Division;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt RecordBattleLog;

    public PlayerInfoLocal PlayerInfoLocal = new PlayerInfoLocal();

    public PlayerInfo()
    {

    }

    /// <summary>
    /// Builds a player from server values: a null XP or battle log flag becomes 0, a null division
    /// becomes -1, and a league name that fails to parse falls back to WOODEN.
    /// </summary>
    public PlayerInfo(string _playerId
        , string _playerName
        , bool _isOnline
        , long _lastLoginDate
        , int? _xp
        ,string _league
        , int? _division
        ,int? _recordBattleLog
        )
    {
        PlayerID = _playerId;
        PlayerName = _playerName;
        IsOnline = _isOnline;
        LastLoginDate = Utils.GetUTCDateTimeFromMiliseconds(_lastLoginDate);

        if (_xp != null)
        {
            XP = _xp.Value;
        }
        else
        {
            XP = 0;
        }

        try
        {
            Debug.Log("OK");
            League = (LegendaryGlobals.LEAGUE)System.Enum.Parse(typeof(LegendaryGlobals.LEAGUE), _league);
        }
        catch(Exception ex)
        {
            Debug.Log("FAIL:"+ex.Message);
            League = LegendaryGlobals.LEAGUE.WOODEN;
        }

        if (_recordBattleLog != null)
        {
            Debug.Log("XX recorduju battle Log!");
            RecordBattleLog = _recordBattleLog.Value;
        }
        else
        {
            RecordBattleLog = 0;
        }    

        if (_division != null)
        {
            Division = _division.Value;
        }
        else
        {
            Division = -1;
        }

        Debug.Log("Liga:" + League.ToString()+"divize : "+Division.ToString());
    }

    /// <summary>
    /// This lighter constructor sets only identity, online state and login date; XP, league and
    /// division keep their defaults.
    /// </summary>
    public PlayerInfo(string _playerId
        , string _playerName
        , bool _isOnline
        , System.DateTime _lastLoginDate)
    {
        PlayerID = _playerId;
        PlayerName = _playerName;
        IsOnline = _isOnline;
        LastLoginDate = _lastLoginDate;
    }

    /// <summary>
    /// An empty stored name reads back as "Guest"; the setter stores the value unchanged.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString PlayerName
    {
        get
        {
            if (playerName == string.Empty)
            {
                return ("Guest");
            }
            else
            {
                return playerName;
            }
        }
        set
        {
            playerName = value;
        }
    }

    /// <summary>
    /// A null GuildInfo means the guild data has not been loaded yet, which logs a warning and
    /// reports false; a loaded guild with an empty id also reports false.
    /// </summary>
    public bool IsInGuild
    {
        get
        {
            if (this.GuildInfo != null)
            {
                if (this.GuildInfo.GuildID == string.Empty)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                Debug.LogWarning("Player Guild Data not loaded from GS! CANNOT TELL HIS GUILD STATUS!");
                return false;
            }
        }
    }

    /// <summary>
    /// Tells whether this player is Guildmaster or not
    /// </summary>
    public bool IsGuildmaster
    {
        get
        {
            if (this.GuildInfo != null)
            {
                // Compares the guildmaster's player id with this player's id; GuildInfo must be
                // loaded for a true result.
                if(this.GuildInfo.Guildmaster.PlayerID == this.PlayerID)
                return true;
                else
                {
                    return false;
                }
            }
            else
            {
                Debug.LogWarning("Player Guild Data not loaded from GS! CANNOT TELL HIS GUILD STATUS!");
                return false;
            }
        }
    }

    /// <summary>
    /// Holds the caller's callback between the asynchronous steps; a second call to
    /// GetAllInfoFromGS before the first finishes replaces it.
    /// </summary>
    Action OnGetAllInfoFromGS = null;

    /// <summary>
    /// UNLESS NEEDED, USE VERSION WITHOUT PARAMETER
    /// </summary>
    /// <param name="OnGetAllInfoFromGS"></param>
    public void GetAllInfoFromGS(Action OnGetAllInfoFromGS = null)
    {

        ImmortalUIManager.instance.LoadingScreen.Show();
        this.OnGetAllInfoFromGS = OnGetAllInfoFromGS;
        // Step one of the chain; OnGetExtendedInfo continues it when the data arrives.
        GameSparksManager.instance.GetPlayerDataExtened(this.PlayerID, OnGetExtendedInfo);
    }

    // CALLBACK
    void OnGetExtendedInfo(PlayerDataExtended info)
    {
        Debug.Log(("Extended Data reloaded"));
        ImmortalUIManager.instance.LoadingScreen.Hide();
        this.PlayerDataExtended = info;
        // This event fires before the guild is fetched, so listeners still see the previous
        // GuildInfo at this point.
        if (OnExtendedDataReloaded != null)
        {
            OnExtendedDataReloaded();
        }
        // A guild id starts step two, and the caller's callback waits for OnGetGuild.
        if (this.PlayerDataExtended.GuildId != string.Empty)
        {
            ImmortalUIManager.instance.LoadingScreen.Show();
            GameSparksManager.instance.GetGuild(this.PlayerDataExtended.GuildId, OnGetGuild);
        }
        else
        {
            // No guild id means no guild any more, so the old guild info goes too.
            this.GuildInfo = null;
            if (OnGetAllInfoFromGS != null)
            {
                OnGetAllInfoFromGS();
            }
        }
    }

    void OnGetGuild(GuildInfo guildInfo)
    {
        // Hides the loading screen shown for the guild request, stores the guild and then ends the
        // chain with the caller's callback.
        ImmortalUIManager.instance.LoadingScreen.Hide();
        this.GuildInfo = guildInfo;
        if (OnGetAllInfoFromGS != null)
        {
            OnGetAllInfoFromGS();
        }
    }
}
