/// <summary>
/// The rewards each player of a rank band gets.
/// </summary>
public class LeaderboardsRewardsPlayerCellView : LeaderboardsRewardsCellView
{
    public LeaderboardEventRewardsListUI RewardsList;

    public override void SetData(LeaderboardsRewardsDataBase data)
    {
        base.SetData(data);

        RewardsList.Rewards = ((LeaderboardsRewardsData_RewardsPlayer)data).Rewards;
    }
}
