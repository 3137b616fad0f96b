/// <summary>
/// Rank band header row carrying the reward definition it titles.
/// </summary>
public class LeaderboardsRewardsData_RankTitle : LeaderboardsRewardsDataBase
{
    public LeaderboardEventRewardsDefinitions.EventRewardDefiniton RewardInfo;
}
