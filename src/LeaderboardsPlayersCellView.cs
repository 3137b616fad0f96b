/*
 * Base cell view and data item types for the leaderboard scroller: each cell keeps the item it was
 * given, and the two derived item types carry either a player entry or a reward definition.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class LeaderboardsPlayersCellView : EnhancedScrollerCellView
{
    protected LeaderboardsPlayersDataBase ScrollerData;

    public virtual void SetData(LeaderboardsPlayersDataBase _data)
    {
        ScrollerData = _data;
    }
}

public class LeaderboardsPlayersDataBase
{
    public float cellSize;
}

public class LeaderboardsPlayersData_PlayerName : LeaderboardsPlayersDataBase
{
    public LeaderboardsPlayerInfo PlayerInfo;
}

public class LeaderboardsPlayersData_RankReward : LeaderboardsPlayersDataBase
{
    public LeaderboardEventRewardsDefinitions.EventRewardDefiniton RewardInfo;
}
