/// <summary>
/// Row holding the rewards each player of a rank band receives.
/// </summary>
public class LeaderboardsRewardsData_RewardsPlayer : LeaderboardsRewardsDataBase
{
    public GameItems Rewards;
}
