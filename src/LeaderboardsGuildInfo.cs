/*
 * Holds one guild's leaderboard entry as received: guild ID, country, rank and score value, all
 * set once by the constructor.
 */
using UnityEngine;

public class LeaderboardsGuildInfo
{

    public string GuildId;
    public string Country;
    public int Rank;
    public long Value;

    private GuildInfo guildInfo = new GuildInfo();

    public LeaderboardsGuildInfo(string _guildId, string _country, int _rank, long _value)
    {
        Country = _country;
        GuildId = _guildId;
        Rank = _rank;
        Value = _value;

    }
}
