using EnhancedUI.EnhancedScroller;

/// <summary>
/// Base cell for the leaderboard rewards scroller. Each subclass casts the data to its row type.
/// </summary>
public class LeaderboardsRewardsCellView : EnhancedScrollerCellView
{
    protected LeaderboardsRewardsDataBase ScrollerData;

    public virtual void SetData(LeaderboardsRewardsDataBase data)
    {
        ScrollerData = data;
    }
}
