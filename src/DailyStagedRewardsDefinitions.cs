/*
 * Keeps the daily staged reward definitions, each an enum id parsed from a string plus a duration
 * in days, and finds one by id. Each definition's display name and UI data are resolved on every
 * read, from localized text and from AssetManager.instance.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyStagedRewardsDefinitions
{
    public List<DailyStagedRewardsDefinition> DailyStagedRewardsList = new List<DailyStagedRewardsDefinition>();


    /// <summary>
    /// Returns the first definition in list order that carries the id, or null when none does.
    /// </summary>
    public DailyStagedRewardsDefinition GetDailyStagedReward(LegendaryGlobals.DAILY_STAGED_REWARDS_ID _dailyStagedRewardId)
    {

        foreach (DailyStagedRewardsDefinition _dailyStagedReward in DailyStagedRewardsList)
        {
            if (_dailyStagedReward.DailyStagedRewardId == _dailyStagedRewardId)
            {
                return _dailyStagedReward;
            }
        }


        return null;
    }



    public class DailyStagedRewardsDefinition
    {
        public LegendaryGlobals.DAILY_STAGED_REWARDS_ID DailyStagedRewardId;
        public ObscuredInt DurationDays;

       

        public DailyStagedRewardsDefinition(
            ObscuredString _dailyStagedRewardId,
            ObscuredInt _durationDays
        )
        {
            

            // The raw id is logged on every construction, before the parse that throws on an
            // unknown name.
            Debug.Log("_dailyStagedRewardId:" + _dailyStagedRewardId);

            DailyStagedRewardId = (LegendaryGlobals.DAILY_STAGED_REWARDS_ID)Enum.Parse(
                typeof(LegendaryGlobals.DAILY_STAGED_REWARDS_ID)
                , _dailyStagedRewardId
            );
            DurationDays = _durationDays;

        }

        public string DailyStagedRewardName
        {
            get
            {
                // The localization term is the enum member's name, looked up in the
                // DailyStagedRewards group.
                return Utils.GetLocalizedText("DailyStagedRewards", DailyStagedRewardId.ToString());
            }
        }

        public DailyStagedRewardScriptable UIData
        {
            get
            {
                return AssetManager.instance.DailyStagedRewardsManager.GetDailyStagedRewar(DailyStagedRewardId);
            }
        }
    }

}
