/*
 * Fills a list container with one GenericRewardUI per item in Rewards. Each assignment to Rewards
 * first destroys the existing children, so a new assignment replaces the list rather than
 * appending to it.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LeaderboardEventRewardsListUI : MonoBehaviour
{
    public GameObject RewardPrefab;
    public GameObject RewardsList_GO;

    GameItems rewards;
    public GameItems Rewards
    {
        get
        {
            return rewards;
        }
        set
        {
            rewards = value;
            Setup();
        }
    }

    void Setup()
    {
        Utils.DestroyAllChildren(RewardsList_GO.transform);

        foreach(var gameItem in Rewards.Items)
        {
            var rewardUI = Utils.CreateGameObject<GenericRewardUI>(RewardPrefab, RewardsList_GO.transform);
            rewardUI.Item = gameItem;
        }
    }
}
