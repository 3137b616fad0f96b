/*
 * Maps an encounter reward id to its asset: the list is scanned in order, and the first entry with
 * that id is returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class EncounterRewardsManager : MonoBehaviour
{
    public EncounterRewardScriptable DefaultEncounterReward;

    public List<EncounterRewardScriptable> EncounterRewardsList = new List<EncounterRewardScriptable>();

    public EncounterRewardScriptable GetEncounterReward(LegendaryGlobals.ENCOUNTER_REWARD_ID encounterRewardId)
    {
        foreach (EncounterRewardScriptable current in EncounterRewardsList)
        {
            if (current.EncounterRewardId == encounterRewardId)
                return current;
        }
        // Ids with no entry in the list get the default chest asset.
        return DefaultEncounterReward;
    }
}
