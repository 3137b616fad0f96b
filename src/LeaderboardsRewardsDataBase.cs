/// <summary>
/// Base of the rows of the leaderboard rewards scroller; the row type picks the cell view.
/// </summary>
public class LeaderboardsRewardsDataBase
{
}
