/*
 * Holds a player's extended profile: deck, card, mission, timer and reward collections, obscured
 * counters, and profile enums parsed from strings. The constructor fills the scalar fields from
 * strings and nullable ints, and the Add methods then fill the keyed dictionaries one entry at a
 * time. XP drives rank: PlayerRank derives a level from XP through a square root, and AddXP
 * compares the rank before and after adding XP, raising OnNewRankGained and spawning a rank-up
 * effect on a gain. The two GetExpNeeded methods invert that formula to give rank thresholds, and
 * card capacity is the server's base size plus bought increments, checked against the card list
 * count.
 */
using UnityEngine;
using System.Collections.Generic;
using DigitalRuby.Tween;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Core;
using UnityEngine.UI;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

public class PlayerDataExtended
{
    /// <summary>
    /// Invoked from AddXP with the new rank, before the rank-up effect is created; a jump over
    /// several ranks fires it once, with the final rank.
    /// </summary>
    public Action<int> OnNewRankGained;

    public Decks Decks = new Decks();

    public PlayerCards Cards = new PlayerCards();

    public CampaignMissions CampaignMissions = new CampaignMissions();

    public DungeonMissions DungeonMissions = new DungeonMissions();

    public GoodieTimers GoodieTimers = new GoodieTimers();

    public DailyStagedRewards DailyStagedRewards = new DailyStagedRewards();

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString Bio = string.Empty;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString GuildId = string.Empty;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString CustomCountry = string.Empty;

    public LegendaryGlobals.ITEM_ID PlayerPortraitId = LegendaryGlobals.ITEM_ID.NONE;

    public LegendaryGlobals.HERO_CLASS HeroClass = LegendaryGlobals.HERO_CLASS.NONE;

    public LegendaryGlobals.GUILD_INVITE_TYPE GuildInviteType = LegendaryGlobals.GUILD_INVITE_TYPE.OPEN;

    /// <summary>
    /// Keyed by pack id with an open count; filled through AddPacksOpened and IncreasePacksOpened.
    /// </summary>
    public Dictionary<LegendaryGlobals.REWARD_PACK_ID, int> PacksOpened = new Dictionary<LegendaryGlobals.REWARD_PACK_ID, int>();

    /// <summary>
    /// Obsahuje informaci o tom, ze hrac jiz prosel dany tutorial a o odemceni modu vice gameModu
    /// </summary>
    public Dictionary<LegendaryGlobals.TUTORIAL_PART_ID, bool> TutorialParts = new Dictionary<LegendaryGlobals.TUTORIAL_PART_ID, bool>();

    /// <summary>
    /// Maps each deal id to its start moment in UTC, converted from a millisecond timestamp in
    /// AddInappDeal.
    /// </summary>
    public Dictionary<LegendaryGlobals.INAPP_DEALS_ID, System.DateTime> InappDeals = new Dictionary<LegendaryGlobals.INAPP_DEALS_ID, System.DateTime>();

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CampaignMissionsWon = 0;

    /// <summary>
    /// Pocet vyhranych kampani hracem, aktualne se pouziva jen pro substatus v AI adventure mode
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt DungeonMissionsWon = 0;

    /// <summary>
    /// Source value for PlayerRank; change it through AddXP so that rank gains are detected.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt XP = 0;

    /// <summary>
    /// Number of capacity increments bought; GetMaxCardCapacity multiplies it by the server's
    /// increment size.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CardCapacityIncrementBought = 0;

    public int GetMaxCardCapacity()
    {
        // The server's base size plus one increment for each one bought: 50 + 2 * 10 = 70.
        int _capacity = GameInfoManager.instance.ServerDefinitions.CardCapacitySize
            + CardCapacityIncrementBought * GameInfoManager.instance.ServerDefinitions.CardCapacitySizeIncrement;
        return _capacity;
    }

    /// <summary>
    /// Kontroluje zda hrac ma vic jak povolenou kapacitu v cards slotech v inventori
    /// </summary>
    /// <returns></returns>
    public bool IsCardCapacityExceeded()
    {
        int maxCapacity = GetMaxCardCapacity();
        // The check is strict: with a maximum of 70, holding 70 cards is not exceeded and holding
        // 71 is.
        if (Cards.CardsList.Count > maxCapacity)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// POCET KOLIKRAT JE TEDY GUILD RALLY AKTUALNE DOSTUPNY - HRAD SI MUZE VZIT, URCUJE TO COMMON/buyRallies
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt RallyGuildCharges = 0;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt RateMeRewardClaimed = 0;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt RateMeRateButtonClicked = 0;

    /// <summary>
    /// Nullable arguments fall back to 0 when absent. Hero class and guild invite type go through
    /// Enum.Parse without a guard, so a null or unknown name makes construction throw.
    /// </summary>
    public PlayerDataExtended(string _bio
        ,string _guildId
        , string _customCountryCode
        , string _playerPortrait
        , string _heroClass
        , string _guildInviteType
        , int _campaignMissionsWon
        , int _xp
        ,int? cardCapacityIncrementBought
        , int _rallyGuildCharges
        ,int? _rateMeRewardClaimed
        ,int? _rateMeButtonClicked
        )
    {
        PacksOpened.Clear();
        CustomCountry = _customCountryCode;
        GuildId = _guildId;
        Bio = _bio;

        RallyGuildCharges = _rallyGuildCharges;
        HeroClass = (LegendaryGlobals.HERO_CLASS)System.Enum.Parse(typeof(LegendaryGlobals.HERO_CLASS), _heroClass);

        // Only the portrait parse is guarded: an unknown or null portrait name yields ITEM_ID.NONE
        // instead of an exception.
        try
        {
            PlayerPortraitId = (LegendaryGlobals.ITEM_ID)System.Enum.Parse(typeof(LegendaryGlobals.ITEM_ID), _playerPortrait);
        }
        catch
        {
            PlayerPortraitId = LegendaryGlobals.ITEM_ID.NONE;
        }
        RateMeRewardClaimed = _rateMeRewardClaimed.HasValue ? _rateMeRewardClaimed.Value : 0;
        RateMeRateButtonClicked = _rateMeButtonClicked.HasValue ? _rateMeButtonClicked.Value : 0;

        if (cardCapacityIncrementBought.HasValue)
        {
            CardCapacityIncrementBought = cardCapacityIncrementBought.Value;
        }
        else
        {
            CardCapacityIncrementBought = 0;
        }

        GuildInviteType = (LegendaryGlobals.GUILD_INVITE_TYPE)System.Enum.Parse(typeof(LegendaryGlobals.GUILD_INVITE_TYPE), _guildInviteType);
        CampaignMissionsWon = _campaignMissionsWon;
        XP = _xp;
    }

    /// <summary>
    /// Enum.Parse throws on an unknown pack name, and Dictionary.Add throws if the pack already has
    /// an entry; use IncreasePacksOpened to add to an existing count.
    /// </summary>
    public void AddPacksOpened(string _packId, int _openCount)
    {
        PacksOpened.Add((LegendaryGlobals.REWARD_PACK_ID)Enum.Parse(typeof(LegendaryGlobals.REWARD_PACK_ID), _packId), _openCount);
    }

    /// <summary>
    /// Dictionary.Add throws when the same tutorial part is added twice.
    /// </summary>
    public void AddTutorialPart(string _partId, bool _finished)
    {
        TutorialParts.Add((LegendaryGlobals.TUTORIAL_PART_ID)Enum.Parse(typeof(LegendaryGlobals.TUTORIAL_PART_ID), _partId), _finished);
    }

    public void AddInappDeal(string _inappDealId, CodeStage.AntiCheat.ObscuredTypes.ObscuredLong _startTimestamp)
    {
        // The millisecond timestamp is turned into a UTC DateTime by Utils before it is stored.
        InappDeals.Add((LegendaryGlobals.INAPP_DEALS_ID)Enum.Parse(typeof(LegendaryGlobals.INAPP_DEALS_ID), _inappDealId), Utils.GetUTCDateTimeFromMiliseconds(_startTimestamp));
    }

    /// <summary>
    /// An existing entry is raised by the amount, for example 3 plus 2 gives 5; a missing pack goes
    /// through AddPacksOpened, round-tripping the enum through its name.
    /// </summary>
    public void IncreasePacksOpened(LegendaryGlobals.REWARD_PACK_ID _packId, int _increaseAmount)
    {
        if (PacksOpened.ContainsKey(_packId))
        {
            // This increment goes through the PacksOpened of the PlayerInfo held by
            // GameInfoManager, not through this instance's own reference.
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PacksOpened[_packId] += _increaseAmount;
        }
        else
        {
            this.AddPacksOpened(_packId.ToString(), _increaseAmount);
        }
    }

    public void AddXP(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _amount)
    {
        // The rank is read before XP changes so the comparison below can see whether this addition
        // crossed a threshold.
        int playerLastRank = (int)this.PlayerRank;
        this.XP += _amount;

        if ((int)this.PlayerRank > playerLastRank)
        {
            if (OnNewRankGained != null)
            {
                OnNewRankGained((int)this.PlayerRank);
            }
            // The effect is parented under the UI manager's front content so it draws above other
            // panels.
            RankGainedEffectUI _rankGainedUI = Utils.CreateGameObject<RankGainedEffectUI>(AssetManager.instance.RankGainedUIPrefab, ImmortalUIManager.instance.FrontContentParent.transform);
            _rankGainedUI.Setup((int)this.PlayerRank);
        }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt PlayerRank
    {
        get
        {
            /*
             * Equation for calculate [experience] to [level]
             * 
             *  LEVEL = FLOOR( SQRT( EXPERIENCE / 2 ) )
             * 
             *  Tzn. EXP 8  => Level 2
             *       EXP 50 => Level 5
             * 
             */
            return (int)System.Math.Floor(System.Math.Sqrt((int)this.XP / Utils.LEVEL_CALCULATION_COEFICIENT));
        }
    }

    /// <summary>
    /// Inverts the rank formula for rank + 1: with a coefficient of 2, rank 5 gives level 6 and 6 *
    /// 6 * 2 = 72 XP.
    /// </summary>
    public int GetExpNeededForNextRank()
    {
        int level = (int)this.PlayerRank + 1;
        int expected = (int)System.Math.Floor(level * level * Utils.LEVEL_CALCULATION_COEFICIENT);
        return expected;
    }

    /// <summary>
    /// The same formula for the current rank: with a coefficient of 2, rank 5 needs 5 * 5 * 2 = 50
    /// XP, so progress within the rank is XP minus this value.
    /// </summary>
    public int GetExpNeededForLastRank()
    {
        int level = (int)this.PlayerRank;
        int expected = (int)System.Math.Floor(level * level * Utils.LEVEL_CALCULATION_COEFICIENT);
        return expected;
    }
}
