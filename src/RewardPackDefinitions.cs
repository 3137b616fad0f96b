/*
 * Describes purchasable reward packs. Each pack is parsed from strings and owns an ordered list of
 * tiers, and each tier holds a price plus guaranteed and random rewards. Availability and the
 * current tier are read live from the player's opened-pack counts and from server time, so both
 * change as the player opens packs. Tiers should be added through AddTier so each tier's Parent
 * points back to its pack. The outer class keeps every pack and finds one by enum id or by id
 * name.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LegendaryGlobals;
using System;
using System.Collections.Generic;
using UnityEngine;


public class RewardPackDefinitions
{
    public class RewardPackDefinition
    {
        public VC_TYPE CurrencyType;
        public REWARD_PACK_ID RewardPackId;
        public ObscuredInt EventNumber;
        public ObscuredBool CanBeOpenedOnlyOnce;
        public GameItems.GameItem TeaserReward;
        public DateTime EndDate;
        public AFFINITY Affinity;

        public List<RewardPackTier> Tiers = new List<RewardPackTier>();

        /// <summary>
        /// End date and affinity fall back to MaxValue and NONE when parsing fails. Currency and
        /// pack id have no fallback, so a bad name throws. A null event number becomes -1, and a
        /// null once-only flag becomes false.
        /// </summary>
        public RewardPackDefinition(string _rewardId, string affinity, int? _eventNumber, bool? _canBeOpenedOnlyOnce, string _currencyType, string _endDate)
        {
            try
            {
                // The bare catch also covers a null string, since DateTime.Parse throws on null;
                // such a pack gets MaxValue and never expires.
                EndDate = DateTime.Parse(_endDate);
            }
            catch
            {
                EndDate = DateTime.MaxValue;
            }
            Debug.Log("DateEnd RewardPack : " + EndDate.ToLongDateString());
            try
            {
                Affinity = (AFFINITY)Enum.Parse(typeof(AFFINITY), affinity);
            }
            catch
            {
                Affinity = LegendaryGlobals.AFFINITY.NONE;
            }
            CurrencyType = (VC_TYPE)Enum.Parse(typeof(VC_TYPE), _currencyType);
            RewardPackId = (REWARD_PACK_ID)Enum.Parse(typeof(REWARD_PACK_ID), _rewardId);
            if (_eventNumber != null)
            {
                EventNumber = (int)_eventNumber;
            }
            else
            {
                EventNumber = -1;
            }

            if (_canBeOpenedOnlyOnce != null)
            {
                CanBeOpenedOnlyOnce = (bool)_canBeOpenedOnlyOnce;
            }
            else
            {
                CanBeOpenedOnlyOnce = false;
            }
        }

        public RewardPackScriptable RewardPackUI
        {
            get
            {
                return AssetManager.instance.RewardPacksManager.GetRewardPack(RewardPackId);
            }
        }

        /// <summary>
        /// True only when the pack has more than one tier.
        /// </summary>
        public ObscuredBool IsMultiTierPack
        {
            get
            {
                return Tiers.Count > 1;
            }
        }

        /// <summary>
        /// Checked in order. A once-only pack is hidden after it is opened. The three starter packs
        /// exclude each other, so opening any one of them hides all three. Last, a pack with a real
        /// end date is hidden once server soft time passes that date; MaxValue skips this check.
        /// </summary>
        public ObscuredBool IsPackAvailable
        {
            get
            {
                if (CanBeOpenedOnlyOnce && GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened.ContainsKey(RewardPackId))
                {
                    return false;
                }
                else if (RewardPackId == REWARD_PACK_ID.STARTER_PACK_RED || RewardPackId == REWARD_PACK_ID.STARTER_PACK_GREEN || RewardPackId == REWARD_PACK_ID.STARTER_PACK_BLUE)
                {
                    if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened.ContainsKey(REWARD_PACK_ID.STARTER_PACK_RED)
                        || GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened.ContainsKey(REWARD_PACK_ID.STARTER_PACK_GREEN)
                        || GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened.ContainsKey(REWARD_PACK_ID.STARTER_PACK_BLUE))
                    {
                        return false;
                    }
                }

                if (EndDate != DateTime.MaxValue && EndDate < GameInfoManager.instance.ServerTime.GetSoftTime())
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public void AddTier(RewardPackTier _tierToAdd)
        {
            _tierToAdd.Parent = this;
            Tiers.Add(_tierToAdd);
        }

        /// <summary>
        /// The pack's opened count is used as a zero-based tier index. A pack opened twice with
        /// three tiers returns Tiers[2], and further opens stay on the last tier. A pack never
        /// opened, or one with a single tier, returns Tiers[0], so an empty Tiers list throws.
        /// </summary>
        public RewardPackTier GetCurrentTier()
        {
            if (IsMultiTierPack)
            {
                if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened.ContainsKey(RewardPackId))
                {
                    if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened[RewardPackId] < Tiers.Count)
                    {
                        return Tiers[GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened[RewardPackId]];
                    }
                    else
                    {
                        return Tiers[Tiers.Count - 1];
                    }    
                }
                else
                {
                    return Tiers[0];
                }
            }
            else
            {
                return Tiers[0];
            }           
        }
    }

    public class RewardPackTier
    {
        public RewardPackDefinition Parent;
        public ObscuredInt TierNumber;
        public ObscuredInt Price;

        public ObscuredInt RandomRewardsToShow;
        public ObscuredBool FeatureFirstGuarateedCard;

        public List<GameItems.GameItem> RewardsGuaranteed;
        public List<GameItems.GameItem> RewardsRandom;

        public RewardPackTier(int _tierNumber, int _price, int randomRewardsToShow, bool _featureFirstGuarateedCard)
        {
            TierNumber = _tierNumber;
            Price = _price;
            RandomRewardsToShow = randomRewardsToShow;
            FeatureFirstGuarateedCard = _featureFirstGuarateedCard;
            RewardsGuaranteed = new List<GameItems.GameItem>();
            RewardsRandom = new List<GameItems.GameItem>();
        }
    }

    public List<RewardPackDefinition> RewardPacks = new List<RewardPackDefinition>();

    public RewardPackDefinitions()
    {

    }

    /// <summary>
    /// Returns the first pack with this id, or null when none is stored.
    /// </summary>
    public RewardPackDefinition GetRewardDefinition(REWARD_PACK_ID rewardId)
    {
        foreach (RewardPackDefinition rewardPack in RewardPacks)
        {
            if (rewardPack.RewardPackId == rewardId)
            {
                return rewardPack;
            }
        }

        return null;
    }

    /// <summary>
    /// Throws if itemId names no REWARD_PACK_ID. It returns null if the name parses but no pack
    /// with that id is stored.
    /// </summary>
    public RewardPackDefinition GetRewardDefinition(string itemId)
    {
        return GetRewardDefinition((REWARD_PACK_ID)Enum.Parse(typeof(REWARD_PACK_ID), itemId));
    }
}
