using System.Collections.Generic;
using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Feeds an EnhancedScroller a flat list of rows. Each reward definition becomes a rank title row,
/// a player rewards row, and a guild treasury row only when that reward has guild items.
/// </summary>
public class LeaderboardsRewardsScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller myScroller;
    public EnhancedScrollerCellView LeaderboardsRewardsRankTitlePrefab;
    public EnhancedScrollerCellView LeaderboardRewardsPlayerRewards;
    public EnhancedScrollerCellView LeaderboardRewardsGuildTreasuryRewards;

    /// <summary>
    /// Row order here is display order. The concrete row type picks both the cell prefab and the
    /// cell height, so the two switches below must list the same types.
    /// </summary>
    private SmallList<LeaderboardsRewardsDataBase> _data = new SmallList<LeaderboardsRewardsDataBase>();

    public void Clear()
    {
        Debug.Log("Clearuju Scroller");
        _data.Clear();
        // The list is emptied and the scroll position set back to the top before reloading, so the
        // scroller rebuilds with zero cells.
        myScroller.ClearAll();
        myScroller.ScrollPosition = 0;
        myScroller.ReloadData();
    }

    public void AddRewardToScroller(LeaderboardEventRewardsDefinitions.EventRewardDefiniton reward)
    {
        // Each reward adds two or three consecutive rows. For example, three rewards where one has
        // guild items give seven rows.
        _data.Add(new LeaderboardsRewardsData_RankTitle { RewardInfo = reward });
        _data.Add(new LeaderboardsRewardsData_RewardsPlayer(){ Rewards=reward.Rewards});

        if (reward.RewardsGuild.Items.Count > 0)
        {
            _data.Add(new LeaderboardsRewardsData_RewardsGuildTreasury { Rewards = reward.RewardsGuild });
        }

        myScroller.ReloadData();
    }


    /// <summary>
    /// Only the backing list is replaced. The scroller keeps its current cells until something
    /// calls ReloadData.
    /// </summary>
    public void Reset()
    {
        _data = new SmallList<LeaderboardsRewardsDataBase>();
    }

    public void RefreshRewardsInScroller(List<LeaderboardEventRewardsDefinitions.EventRewardDefiniton> rewards)
    {
        Debug.Log("CHCi PO TOBE ZOBRAZIT");
        // Rebuilds from scratch, so rows added earlier through AddRewardToScroller are dropped.
        _data = new SmallList<LeaderboardsRewardsDataBase>();
        foreach (var item in rewards)
        {
            _data.Add(new LeaderboardsRewardsData_RankTitle(){RewardInfo = item });
            _data.Add(new LeaderboardsRewardsData_RewardsPlayer() { Rewards = item.Rewards });

            if (item.RewardsGuild.Items.Count > 0)
            {
                _data.Add(new LeaderboardsRewardsData_RewardsGuildTreasury { Rewards = item.RewardsGuild });
            }

        }

        myScroller.ReloadData();
    }

    void Start()
    {
        Debug.Log("!!!!!!!!!!!!!!!!START!!!!!!!!!!!!!!!!!! " + (myScroller.Delegate == null));
        // From here on the scroller calls back into this controller for the cell count, sizes and
        // views.
        myScroller.Delegate = this;
    }

    public void OnDestroy()
    {
        // Detaches so the scroller no longer calls into this destroyed component.
        myScroller.Delegate = null;
    }

    #region EnhancedScroller Handlers

    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and each
    /// cell within the scroller can be a different size. The dimension (width or height) is dependent
    /// upon the scroller's scroll direction.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // These heights must match the matching prefab layouts. Any other row type gets 90.
        if (_data[dataIndex] is LeaderboardsRewardsData_RankTitle)
        {
            return 200;
        }
        else if(_data[dataIndex] is LeaderboardsRewardsData_RewardsPlayer)
        {
            return 250;
        }
        else if (_data[dataIndex] is LeaderboardsRewardsData_RewardsGuildTreasury)
        {
            return 400;
        }
        
        return 90;
    }

    /// <summary>
    /// This tells the scroller how many cells to display. Typically this would be the length of the data
    /// array within your controller.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the cell count</param>
    /// <returns>The number of cells that should be displayed</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return (_data.Count);
    }

    /// <summary>
    /// This is where the scroller requests each cell for a given data index.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list where this cell will be position</param>
    /// <returns>The cell for the scroller to use</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        LeaderboardsRewardsCellView cellView=null;
        if (_data[dataIndex] is LeaderboardsRewardsData_RankTitle)
        {
            // get a cell from the scroller
            cellView = scroller.GetCellView(LeaderboardsRewardsRankTitlePrefab) as LeaderboardRewardsRankTitleCellView;
        }
        else if (_data[dataIndex] is LeaderboardsRewardsData_RewardsPlayer)
        {
            // get a cell from the scroller
            cellView = scroller.GetCellView(LeaderboardRewardsPlayerRewards) as LeaderboardsRewardsPlayerCellView;
        }
        else if(_data[dataIndex] is LeaderboardsRewardsData_RewardsGuildTreasury)
        {
            // get a cell from the scroller
            cellView = scroller.GetCellView(LeaderboardRewardsGuildTreasuryRewards) as LeaderboardsRewardsPlayerGuildCellView;
        }

        // cellView stays null for a row type with no branch above, or when the prefab's component
        // is not the cast type, so every row type needs its branch.
        cellView.SetData(_data[dataIndex]);
        // return the cell to the scroller
        return cellView;
    }

    #endregion

}
