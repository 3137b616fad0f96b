/// <summary>
/// The rewards a rank band adds to the guild treasury.
/// </summary>
public class LeaderboardsRewardsPlayerGuildCellView : LeaderboardsRewardsCellView
{
    public LeaderboardEventRewardsListUI RewardsList;

    public override void SetData(LeaderboardsRewardsDataBase data)
    {
        base.SetData(data);

        RewardsList.Rewards = ((LeaderboardsRewardsData_RewardsGuildTreasury)data).Rewards;
    }
}
