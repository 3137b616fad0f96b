/*
 * Finds the asset for a daily staged reward id by scanning the inspector list in order; the first
 * matching entry wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyStagedRewardsManager : MonoBehaviour
{
    public DailyStagedRewardScriptable DefaultDailyStagedReward;

    public List<DailyStagedRewardScriptable> DailyStagedRewardsList = new List<DailyStagedRewardScriptable>();

    public DailyStagedRewardScriptable GetDailyStagedRewar(LegendaryGlobals.DAILY_STAGED_REWARDS_ID dailyStagedRewardId)
    {
        foreach (DailyStagedRewardScriptable current in DailyStagedRewardsList)
        {
            if (current.DailyStagedRewardId == dailyStagedRewardId)
                return current;
        }
        // An id with no entry in the list gets the default asset.
        return DefaultDailyStagedReward;
    }
}
