using System.Collections.Generic;
using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Feeds an EnhancedScroller the players of a leaderboard. A rank band header row goes in before
/// the player whose rank is the band's RankMin, as in the guild leaderboard list.
/// </summary>
public class LeaderboardsPlayersScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller myScroller;
    public EnhancedScrollerCellView PlayerNameCellPrefab;
    public EnhancedScrollerCellView RankRewardCellPrefab;
    public float PlayerNameCellSize = 150;
    public float RankRewardCellSize = 200;

    private SmallList<LeaderboardsPlayersDataBase> _data = new SmallList<LeaderboardsPlayersDataBase>();

    void Start()
    {
        myScroller.Delegate = this;
    }

    public void OnDestroy()
    {
        myScroller.Delegate = null;
    }

    /// <summary>
    /// The division list takes its bands from the players' league, the global list from the GLOBAL
    /// bands. Replaces whatever the scroller showed before.
    /// </summary>
    public void RefreshEntriesInScroller(List<LeaderboardsPlayerInfo> players, bool isDivision)
    {
        LeaderboardEventRewardsDefinitions rewardsDefinitions = GameInfoManager.instance.LeaderboardEventRewardsDefinitions;
        _data = new SmallList<LeaderboardsPlayersDataBase>();

        foreach (LeaderboardsPlayerInfo player in players)
        {
            player.IsShowingAsDivisionEntry = isDivision;

            LeaderboardEventRewardsDefinitions.EventRewardDefiniton reward = isDivision
                ? rewardsDefinitions.GetRewardsForLeagueAndRank(player.League, player.Rank)
                : rewardsDefinitions.GetRewardsForTypeAndRank(LegendaryGlobals.LEADERBOARD_TYPE.GLOBAL, player.Rank);
            if (reward != null && reward.RankMin == player.Rank)
            {
                _data.Add(new LeaderboardsPlayersData_RankReward { RewardInfo = reward, cellSize = RankRewardCellSize });
            }

            _data.Add(new LeaderboardsPlayersData_PlayerName { PlayerInfo = player, cellSize = PlayerNameCellSize });
        }

        myScroller.ScrollPosition = 0;
        myScroller.ReloadData();
    }

    #region EnhancedScroller Handlers

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return _data[dataIndex].cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        EnhancedScrollerCellView prefab = _data[dataIndex] is LeaderboardsPlayersData_RankReward ? RankRewardCellPrefab : PlayerNameCellPrefab;
        LeaderboardsPlayersCellView cellView = scroller.GetCellView(prefab) as LeaderboardsPlayersCellView;
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }

    #endregion
}
