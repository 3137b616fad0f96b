/*
 * Defines encounter rewards that are looked up by reward id. Each reward holds five item
 * collections, one for each role (participation, MVP, rally, finder, finisher), plus a level
 * multiplier. Every per-role method goes through one private scaler, which builds a new collection
 * with counts scaled by enemy level and leaves the stored definitions unchanged. The display data
 * property fetches the matching asset from the asset manager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class RewardEncounterDefinitions
{
    public List<EncounterReward> EncounterRewards = new List<EncounterReward>();

    public RewardEncounterDefinitions()
    {

    }

    /// <summary>
    /// Linear scan that returns the first reward with this id, or null if there is none.
    /// </summary>
    public EncounterReward GetEncounterReward(LegendaryGlobals.ENCOUNTER_REWARD_ID rewardID)
    {
        foreach (EncounterReward encounterReward in EncounterRewards)
        {
            if (encounterReward.EncounterRewardId == rewardID)
            {
                return encounterReward;
            }
        }
        return null;
    }

    public class EncounterReward
    {
        public LegendaryGlobals.ENCOUNTER_REWARD_ID EncounterRewardId;
        public GameItems Rewards_Participation;
        public GameItems Rewards_MVP;
        public GameItems Rewards_Rally;
        public GameItems Rewards_Finder;
        public GameItems Rewards_Finisher;
        public float RewardLevelMult;

        public EncounterReward(string _encounterRewardId, float _rewardLevelMult)
        {           
            EncounterRewardId = (LegendaryGlobals.ENCOUNTER_REWARD_ID)Enum.Parse(typeof(LegendaryGlobals.ENCOUNTER_REWARD_ID), _encounterRewardId);
            Rewards_Participation = new GameItems();
            Rewards_MVP = new GameItems();
            Rewards_Rally = new GameItems();
            Rewards_Finder = new GameItems();
            Rewards_Finisher = new GameItems();
            RewardLevelMult = _rewardLevelMult;
        }

        /// <summary>
        /// Nothing is cached, so each read repeats the asset manager lookup.
        /// </summary>
        public EncounterRewardScriptable UIData
        {
            get
            {
                return AssetManager.instance.EncounterRewardsManager.GetEncounterReward(EncounterRewardId);
            }
        }

        public GameItems Rewards_Participation_EnemyLevelModified(int _enemyLevel)
        {
            return RewardsModifiedByEnemyLevel(Rewards_Participation, _enemyLevel);
        }

        public GameItems Rewards_MVP_EnemyLevelModified(int _enemyLevel)
        {
            return RewardsModifiedByEnemyLevel(Rewards_MVP, _enemyLevel);
        }

        public GameItems Rewards_Rally_EnemyLevelModified(int _enemyLevel)
        {
            return RewardsModifiedByEnemyLevel(Rewards_Rally, _enemyLevel);
        }

        public GameItems Rewards_Finder_EnemyLevelModified(int _enemyLevel)
        {
            return RewardsModifiedByEnemyLevel(Rewards_Finder, _enemyLevel);
        }

        public GameItems Rewards_Finisher_EnemyLevelModified(int _enemyLevel)
        {
            return RewardsModifiedByEnemyLevel(Rewards_Finisher, _enemyLevel);
        }

        /// <summary>
        /// Builds a fresh collection by rebuilding each item from its id name, count and rarity.
        /// Scaled counts are count × (RewardLevelMult × enemyLevel + 1), rounded. For example,
        /// count 10 with multiplier 0.1 at level 5 gives 10 × 1.5 = 15. At level 0 every count
        /// stays the same.
        /// </summary>
        private GameItems RewardsModifiedByEnemyLevel(GameItems _rewards, int _enemyLevel)
        {
            GameItems rewardsModified = new GameItems();
            foreach (GameItems.GameItem itemRewarded in _rewards.Items)
            {
                // These five event and currency items keep their base count whatever the enemy
                // level.
                if (itemRewarded.ItemId == LegendaryGlobals.ITEM_ID.EVENT_WORLD_KEYS || itemRewarded.ItemId == LegendaryGlobals.ITEM_ID.EVENT_GUILD_KEYS || itemRewarded.ItemId == LegendaryGlobals.ITEM_ID.EVENT_COINS
                    || itemRewarded.ItemId == LegendaryGlobals.ITEM_ID.EVOLVE_COINS || itemRewarded.ItemId == LegendaryGlobals.ITEM_ID.HONOR_COINS)
                {
                    rewardsModified.AddItem(new GameItems.GameItem(itemRewarded.ItemId.ToString(), (int)itemRewarded.Count, (int)itemRewarded.Rarity));
                }
                else
                {
                    // Mathf.RoundToInt rounds exact halves to the even integer, so a product of
                    // 2.5 becomes 2.
                    rewardsModified.AddItem(new GameItems.GameItem(itemRewarded.ItemId.ToString(), UnityEngine.Mathf.RoundToInt((int)itemRewarded.Count * ((RewardLevelMult *  _enemyLevel) + 1)), (int)itemRewarded.Rarity));
                }
            }

            return rewardsModified;
        }
    }
}
