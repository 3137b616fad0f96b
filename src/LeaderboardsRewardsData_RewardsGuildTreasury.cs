/// <summary>
/// Row holding the rewards a rank band adds to the guild treasury.
/// </summary>
public class LeaderboardsRewardsData_RewardsGuildTreasury : LeaderboardsRewardsDataBase
{
    public GameItems Rewards;
}
