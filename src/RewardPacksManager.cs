/*
 * Looks up reward pack assets by id with a linear scan of RewardPacksList, returning the first
 * asset whose id matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardPacksManager : MonoBehaviour
{
    public RewardPackScriptable DefaultRewardPack;

    public List<RewardPackScriptable> RewardPacksList = new List<RewardPackScriptable>();

    public RewardPackScriptable GetRewardPack(LegendaryGlobals.REWARD_PACK_ID packId)
    {
        foreach (RewardPackScriptable current in RewardPacksList)
        {
            if (current.RewardPackID == packId)
                return current;
        }
        // An unknown id logs a warning and resolves to DefaultRewardPack instead of null.
        Debug.LogWarning("Reward Pack ID NOT FOUND. Create it please! " + packId);
        return DefaultRewardPack;
    }
}
