/// <summary>
/// Rank band header inside the rewards list. Its rewards button is hidden, since the rewards are
/// listed right below it.
/// </summary>
public class LeaderboardRewardsRankTitleCellView : LeaderboardsRewardsCellView
{
    public LeaderboardPlayerRewardEntryUI RankTitle;

    public override void SetData(LeaderboardsRewardsDataBase data)
    {
        base.SetData(data);

        RankTitle.Setup(((LeaderboardsRewardsData_RankTitle)data).RewardInfo);
        RankTitle.HideRewardsButton();
    }
}
