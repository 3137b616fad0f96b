/*
 * Holds one guild member's profile and turns the text ids for portrait and hero class into enums
 * at construction.
 */
#region

using System;

#endregion

public class GuildmemberInfo {
    /// <summary>
    /// Set by GuildInfo.AddMember; the constructor leaves it null.
    /// </summary>
    public GuildInfo Guild;

    public string PlayerID;
    public string PlayerName;
    public DateTime LastLoginDate;
    public bool IsOnline;
    public bool IsGuildmaster;
    public LegendaryGlobals.GUILD_PROMOTION Promotion;
    public LegendaryGlobals.ITEM_ID PlayerPortraitId;
    public LegendaryGlobals.HERO_CLASS HeroClass;

    public GuildmemberInfo(string _playerID, string _playerName, DateTime _lastLoginDate, bool? _isOnline, LegendaryGlobals.GUILD_PROMOTION _promotion, bool _isGuildmaster, string _playerPortraitId, string _heroClass) {
        PlayerID = _playerID;
        PlayerName = _playerName;
        // A null online flag counts as offline.
        IsOnline = _isOnline == null ? false : (bool) _isOnline;
        Promotion = _promotion;
        IsGuildmaster = _isGuildmaster;

        LastLoginDate = _lastLoginDate;

        if (_playerPortraitId == null) {
            PlayerPortraitId = LegendaryGlobals.ITEM_ID.NONE;
        } else {
            // An unknown portrait name falls back to NONE instead of failing.
            try {
                PlayerPortraitId = (LegendaryGlobals.ITEM_ID) Enum.Parse(typeof (LegendaryGlobals.ITEM_ID), _playerPortraitId);
            } catch (Exception) {
                PlayerPortraitId = LegendaryGlobals.ITEM_ID.NONE;
            }
        }

        if (_heroClass == null) {
            HeroClass = LegendaryGlobals.HERO_CLASS.NONE;
        } else {
            // No fallback here: null gives NONE, but an unrecognized hero class name throws out of
            // the constructor.
            HeroClass = (LegendaryGlobals.HERO_CLASS) Enum.Parse(typeof (LegendaryGlobals.HERO_CLASS), _heroClass);
        }
    }

    public string LastTimeOnline() {
        // Relative time since LastLoginDate, formatted by Utils.
        return Utils.GetTimePassedSinceTimestamp(LastLoginDate);
    }
}
