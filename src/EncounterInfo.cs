/*
 * Holds one encounter's state: enemy, level, health, prices, members, rallies and per-player
 * damage records, mostly in obscured types. The constructor turns string names into enum values
 * and stores the passed lists as references, so callers and this object share them. Derived
 * properties look up the reward, the key icon and the card definition through global managers on
 * each read. Helper methods answer membership, capacity, expiry and rally questions against the
 * current player's data in GameInfoManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class EncounterInfo{
    public ObscuredString Id;

    public LegendaryGlobals.CARD_ID EnemyID;

    public List<LegendaryGlobals.ENEMY_ABILITY> Abilities = new List<LegendaryGlobals.ENEMY_ABILITY>();

    public ObscuredString Status;
    public ObscuredInt Level;
    public ObscuredString FoundById;
    public ObscuredString FoundByName;
    public DateTime EndTime;
    public ObscuredString FinishedById;
    public ObscuredString MVPId;
    public LegendaryGlobals.ENCOUNTER_REWARD_ID RewardId;

    public ObscuredInt MembersMax;
    public ObscuredInt HealthMax;
    public ObscuredInt HealthLost;
    public ObscuredInt BattlePriceAmount;
    public ObscuredInt BattlePriceAmountStrong;
    public ObscuredInt BattleDuration;

    public LegendaryGlobals.EVENT_GROUP_TYPE EventGroupType;
    public LegendaryGlobals.VC_TYPE BattlePriceVCType;

    public List<string> Rallies;

    public List<string> Members;

    public List<DamageDoneInfo> DamageDoneList;

    /// <summary>
    /// One player's damage record, built from string fields.
    /// </summary>
    public class DamageDoneInfo
    {
        public ObscuredString PlayerID;
        public ObscuredString Name;
        public ObscuredInt Damage;
        public ObscuredInt AttackCount;

        public ObscuredBool RewardClaimed = false;

        public LegendaryGlobals.HERO_CLASS HeroClass;
        public LegendaryGlobals.ITEM_ID PortraitId;



        public DamageDoneInfo(string _id, string _name, int _damage, int _attackCount, bool _rewardClaimed, string _portratId, string _heroClass)
        {
            PlayerID = _id;
            Name = _name;
            Damage = _damage;
            AttackCount = _attackCount;
            RewardClaimed = _rewardClaimed;

            // Enum.Parse throws on null, empty or unknown names, and both catches map all of these
            // to NONE instead of failing the record.
            try
            {
                HeroClass = (LegendaryGlobals.HERO_CLASS)Enum.Parse(typeof(LegendaryGlobals.HERO_CLASS), _heroClass);
            }
            catch (Exception)
            {
                HeroClass = LegendaryGlobals.HERO_CLASS.NONE;
            }
            try
            {
                PortraitId = (LegendaryGlobals.ITEM_ID)Enum.Parse(typeof(LegendaryGlobals.ITEM_ID), _portratId);
            }
            catch (Exception)
            {
                PortraitId = LegendaryGlobals.ITEM_ID.NONE;
            }
        }
    }

    /// <summary>
    /// Backing field for RecentAttack. The constructor never sets it, so it stays null until it is
    /// assigned.
    /// </summary>
    RecentAttackInfo recentAttack;
    public class RecentAttackInfo
    {
        public ObscuredString PlayerID;
        public ObscuredString PlayerName;
        public ObscuredInt DamageDone;
        public RecentAttackInfo(string _id, string _name, int _damage)
        {
            PlayerID = _id;
            PlayerName = _name;
            DamageDone = _damage;
        }
    }

    public RewardEncounterDefinitions.EncounterReward Reward
    {
        get {
            // Resolved from RewardId through the global reward definitions each time it is read.
            return GameInfoManager.instance.RewardEncounterDefinitions.GetEncounterReward(RewardId);
        }
    }

    public Sprite KeyIconSprite
    {
        get
        {
            // World encounters use the world-key portrait; every other group type falls back to
            // the guild-key portrait.
            if(EventGroupType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD)
            {
                return AssetManager.instance.GameItemsManager.GetGameItem(LegendaryGlobals.ITEM_ID.EVENT_WORLD_KEYS).GetPortrait();
            }
            return AssetManager.instance.GameItemsManager.GetGameItem(LegendaryGlobals.ITEM_ID.EVENT_GUILD_KEYS).GetPortrait();
        }
    }

    public CardsDefinitions.CardDefinition CardDefinition
    {
        get
        {
            return CardManager.instance.CardsDefinitions.GetCardDefinitionById(EnemyID);
        }
    }

    public EncounterInfo.RecentAttackInfo RecentAttack
    {
        get
        {
            // Returns null and logs a warning when no recent attack has been assigned.
            if (recentAttack == null)
            {
                Debug.LogWarning("This Encounter info has no information about recent attack");
                return null;
            }
            else
            {
                return recentAttack;
            }
        }
        set
        {
            recentAttack = value;
        }
    }

    /// <summary>
    /// Unlike DamageDoneInfo, these enum parses have no fallback. An unknown enemy, ability,
    /// reward, currency or group string throws, and no object is built.
    /// </summary>
    public EncounterInfo(string _id
            , string _enemyID
            , string _status
            , int _level
            , string _eventGroupType
            , string _battlePriceVCType
            , int _battlePriceAmount
            , int _battlePriceAmountStrong
            , DateTime _endTime
            , string _foundById
            , string _foundByName
            , string _finishedById
            , string _MVPId
            , int _membersMax
            , int _healthMax
            , int _healthLost
            , List<string> _abilities
            , int _battleDuration
            , string _rewardId
            , List<string> _members
            , List<string> _rallies
            , List<DamageDoneInfo> _damageHistroy)
    {
        Id = _id;
        EnemyID = (LegendaryGlobals.CARD_ID)Enum.Parse(typeof(LegendaryGlobals.CARD_ID), _enemyID);
        Status = _status;
        Level = _level;
        BattlePriceAmount = _battlePriceAmount;
        BattlePriceAmountStrong = _battlePriceAmountStrong;
        FoundById = _foundById;
        FoundByName = _foundByName;
        EndTime = _endTime;
        FinishedById = _finishedById;
        MVPId = _MVPId;
        MembersMax = _membersMax;
        HealthMax = _healthMax;
        HealthLost = _healthLost;
        // Appends to the empty list created at the field, so Abilities keeps the order of
        // _abilities.
        foreach (string ability in _abilities)
        {
            Abilities.Add((LegendaryGlobals.ENEMY_ABILITY)Enum.Parse(typeof(LegendaryGlobals.ENEMY_ABILITY), ability));
        }

        BattleDuration = _battleDuration;
        Members = _members;
        Rallies = _rallies;
        DamageDoneList = _damageHistroy;

        RewardId = (LegendaryGlobals.ENCOUNTER_REWARD_ID)Enum.Parse(typeof(LegendaryGlobals.ENCOUNTER_REWARD_ID), _rewardId);
        BattlePriceVCType = (LegendaryGlobals.VC_TYPE)Enum.Parse(typeof(LegendaryGlobals.VC_TYPE), _battlePriceVCType);
        EventGroupType = (LegendaryGlobals.EVENT_GROUP_TYPE)Enum.Parse(typeof(LegendaryGlobals.EVENT_GROUP_TYPE), _eventGroupType);
    }

    public string EncounterTimeLeft()
    {
        return Utils.GetTimeLeftToTimestamp(EndTime);
    }

    public bool IsEncounterExpiredOrDeadWithoutYourParticipation()
    {
        // True once server soft time reaches EndTime or lost health reaches max health, whatever
        // the player's role. For example, HealthMax 1000 and HealthLost 1000 return true even
        // before EndTime.
        if (EndTime.CompareTo(GameInfoManager.instance.ServerTime.GetSoftTime()) <= 0 || (int)HealthLost >= (int)HealthMax)
        {
            return true;
        }
        return false;
    }

    public bool IsEncounterFull()
    {
        // With MembersMax 0, any encounter counts as full.
        if(Members.Count >= (int)MembersMax)
        {
            return true;
        }
        return false;
    }

    public bool IsMemberOfEncounter(string _playerId)
    {
        foreach (string member in Members)
        {
            if (member == _playerId)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsEncounterFinishedSuccessfuly()
    {
        // Requires Status to be exactly KILLED and the current player to be in Members.
        return (Status == "KILLED" && IsMemberOfEncounter(GameInfoManager.instance.PlayerInfo.PlayerID));
    }

    public EncounterInfo.DamageDoneInfo GetPlayerDamageInfo(string playerId)
    {
        // Returns the first record whose player Id matches, or null when that player has no
        // recorded damage.
        foreach (EncounterInfo.DamageDoneInfo dmgDone in DamageDoneList)
        {
            if(dmgDone.PlayerID == playerId)
            {
                return dmgDone;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts guild members whose Id is not in Rallies. It returns -1 when the player has no guild,
    /// which callers must keep apart from 0, meaning everyone is rallied.
    /// </summary>
    public int GetNumberOfGuildmatesLeftToRally()
    {
        int result = 0;
        if (GameInfoManager.instance.PlayerInfo.IsInGuild)
        {
            foreach (GuildmemberInfo member in GameInfoManager.instance.PlayerInfo.GuildInfo.Members)
            {
                if (!Rallies.Contains(member.PlayerID))
                {
                    Debug.Log("Jeste tento neni v Rallies: " + member.PlayerID + " : " + member.PlayerName);
                    result++;
                }
            }
            return result;
        }
        return -1;
    }
}
