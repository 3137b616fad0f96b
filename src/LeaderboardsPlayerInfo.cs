/*
 * Holds one player's leaderboard entry. The constructor converts the league, portrait and class
 * names from strings into enum values.
 */
using System;
using UnityEngine;

public class LeaderboardsPlayerInfo
{
    public string Country;
    public string PlayerId;
    public string Name;
    public int Rank;
    public long Value;
    public LegendaryGlobals.LEAGUE League;
    public LegendaryGlobals.ITEM_ID PlayerPortrait;
    public LegendaryGlobals.HERO_CLASS PlayerClass;
    public long Division;
    public bool IsShowingAsDivisionEntry;

    private PlayerInfo playerInfo = new PlayerInfo();

    public LeaderboardsPlayerInfo(string _playerId, string _country, string _name, int _rank, long _value, string _league, long _division, string _playerPortraitId, string _playerClassId)
    {
        Country = _country;
        PlayerId = _playerId;
        Name = _name;
        Rank = _rank;
        Value = _value;
        Division = _division;

        // League has no fallback, so a league name that does not parse makes Enum.Parse throw out
        // of the constructor.
        League = (LegendaryGlobals.LEAGUE)Enum.Parse(typeof(LegendaryGlobals.LEAGUE), _league);

        // Portrait and class names that fail to parse fall back to NONE instead of throwing. For
        // example, a name not defined in ITEM_ID gives ITEM_ID.NONE.
        try
        {
            PlayerPortrait = (LegendaryGlobals.ITEM_ID)Enum.Parse(typeof(LegendaryGlobals.ITEM_ID), _playerPortraitId);
        }
        catch
        {
            PlayerPortrait = LegendaryGlobals.ITEM_ID.NONE;
        }

        try
        {
            PlayerClass = (LegendaryGlobals.HERO_CLASS)Enum.Parse(typeof(LegendaryGlobals.HERO_CLASS), _playerClassId);
        }
        catch
        {
            PlayerClass = LegendaryGlobals.HERO_CLASS.NONE;
        }

    }
}
