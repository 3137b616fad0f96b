using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Contains ONLY local data, which are in no way resent to game Sparks on not used from there
/// </summary>
public class PlayerInfoLocal {

    /// <summary>
    /// This is only a cache. The getter re-reads PlayerPrefs on every access, and a missing key
    /// reads as 0.
    /// </summary>
    int isCombatSimplified;

    /// <summary>
    /// The leaderboard fields stay at -1 until something sets them.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt GuildsMaxInLeaderboard = -1;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt GuildRankInLeaderboard = -1;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt PlayersMaxInLeaderboards = -1;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt PlayerRankInLeaderboards = -1;

    public int IsCombatSimplified
    {
        get
        {
            if (PlayerPrefs.HasKey("IsCombatSimplified"))
            {
                isCombatSimplified = PlayerPrefs.GetInt("IsCombatSimplified");
            }
            else
            {
                isCombatSimplified = 0;
            }
            return isCombatSimplified;
        }
        set
        {
            PlayerPrefs.SetInt("IsCombatSimplified", value);
            isCombatSimplified = value;
        }
    }

}
