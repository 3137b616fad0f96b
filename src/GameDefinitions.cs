/*
 * Holds in-memory definition tables for items, dungeons with their missions and waves, goodie
 * timers, hero classes and enemy abilities. Each container class exposes a public list that
 * callers fill and a linear lookup by enum id. The definition constructors take raw strings and
 * nullable numbers, parse the strings into LegendaryGlobals enums and replace missing numbers with
 * defaults. For calendar, XP and event windows the default is -1, which means that bound is
 * absent. Dungeon and goodie timer definitions then decide availability from those windows, the
 * player's XP and the event state read through GameInfoManager. Display names and UI assets are
 * looked up on each access through localization and AssetManager.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Reflection;

/// <summary>
/// Lookup table of item definitions; the Items list is public and filled by callers, and nothing
/// here rejects duplicate ids.
/// </summary>
public class ItemDefinitions
{
    public List<ItemDefinition> Items = new List<ItemDefinition>();

    public ItemDefinitions()
    {

    }

    /// <summary>
    /// Linear scan that returns the first definition whose ItemId matches, so with duplicate ids
    /// the earlier entry wins; a miss logs a warning and returns null, so callers must null-check.
    /// </summary>
    private ItemDefinition GetItem(LegendaryGlobals.ITEM_ID itemId)
    {
        foreach (ItemDefinition item in Items)
        {
            if (item.ItemId == itemId)
            {
                return item;
            }
        }


        Debug.LogWarning("Item ID does not existis in definitions ! " + itemId);
        return null;
    }

    public ItemDefinition GetItemDefinition(string itemId)
    {
        // Enum.Parse here is case-sensitive and throws ArgumentException for a name not in ITEM_ID
        // instead of returning null; only a name that parses but has no entry reaches the null
        // path of GetItem.
        return GetItem((LegendaryGlobals.ITEM_ID)Enum.Parse(typeof(LegendaryGlobals.ITEM_ID), itemId));
    }

    public ItemDefinition GetItemDefinition(LegendaryGlobals.ITEM_ID itemId)
    {
        return GetItem(itemId);
    }

    /// <summary>
    /// One item's static data; the flags and craft price use the anti-cheat library's Obscured
    /// types, which keep values encoded in memory and convert implicitly to and from bool and int.
    /// </summary>
    public class ItemDefinition
    {
        public LegendaryGlobals.ITEM_ID ItemId;
        public LegendaryGlobals.ITEM_TYPE ItemType;
        public ObscuredBool IsSendable;
        public ObscuredBool IsConsumable;
        public ObscuredBool IsTradeable;
        public ObscuredInt CraftPrice;
        public GameItems CraftMaterials;
        public GameItems Content;

        public ItemDefinition(string _itemId, string _itemType, bool? _isSendable, bool ? _isConsumable, int? _craftPrice, GameItems _content, GameItems _craftMaterials, bool? _isTradeable)
        {

            // Both names are parsed in one try block, so if either fails both ItemId and ItemType
            // become NONE, even when the id alone was valid; the entry is still built rather than
            // stopping the load.
            try
            {
                ItemId = (LegendaryGlobals.ITEM_ID)Enum.Parse(typeof(LegendaryGlobals.ITEM_ID), _itemId);
                ItemType = (LegendaryGlobals.ITEM_TYPE)Enum.Parse(typeof(LegendaryGlobals.ITEM_TYPE), _itemType);
            }
            catch
            {
                Debug.LogWarning("Database has some UNKNOWN ITEM !!! : " + _itemId + " | " + _itemType);
                ItemId = LegendaryGlobals.ITEM_ID.NONE;
                ItemType = LegendaryGlobals.ITEM_TYPE.NONE;
            }

            // Both GameItems references are stored as given and may be null.
            CraftMaterials = _craftMaterials;
            Content = _content;

            // Absent values take defaults: price 0, tradeable true, sendable false, consumable
            // false; e.g. an entry with only id and type is free to craft and tradeable but
            // neither sendable nor consumable.
            if(_craftPrice != null)
            {
                CraftPrice = _craftPrice.Value;
            }
            else
            {
                CraftPrice = 0;
            }

            if (_isTradeable != null)
            {
                IsTradeable = _isTradeable.Value;
            }
            else
            {
                IsTradeable = true;
            }


            if (_isSendable != null)
            {
                IsSendable = _isSendable.Value;
            }
            else
            {
                IsSendable = false;
            }


            if (_isConsumable != null)
            {
                IsConsumable = _isConsumable.Value;
            }
            else
            {
                IsConsumable = false;
            }
        }

        public string ItemName
        {
            get
            {
                // Resolved on each read from the Items localization table keyed by the enum name,
                // so an item that fell back to NONE looks up the key NONE.
                return Utils.GetLocalizedText("Items", ItemId.ToString(),null);
            }
        }

        public GameItemScriptable UIData
        {
            get
            {
                // Fetched from AssetManager on every access and not cached; it needs
                // AssetManager.instance to be set.
                return AssetManager.instance.GameItemsManager.GetGameItem(ItemId);
            }
        }
    }
}

/// <summary>
/// Lookup table of dungeon definitions, filled by callers.
/// </summary>
public class DungeonDefinitions
{
    public List<DungeonDefinition> DungeonDefinitionsList = new List<DungeonDefinition>();

    public DungeonDefinitions()
    {

    }

    /// <summary>
    /// Returns the first match by id, or null without logging, unlike the item and enemy ability
    /// lookups.
    /// </summary>
    public DungeonDefinition GetDungeonDefinition(LegendaryGlobals.DUNGEON_ID _dungeonId)
    {
        foreach (DungeonDefinition DungeonDef in DungeonDefinitionsList)
        {
            if(DungeonDef.DungeonId == _dungeonId)
            {
                return DungeonDef;
            }
        }
        return null;
    }

    /// <summary>
    /// Static dungeon data plus calendar, XP and event gates; -1 in a window field means that bound
    /// was absent from the source data.
    /// </summary>
    public class DungeonDefinition
    {
        public LegendaryGlobals.DUNGEON_ID DungeonId;
        public LegendaryGlobals.VC_TYPE PriceType;
        public ObscuredInt DayInWeekEnabledStart;
        public ObscuredInt DayInWeekEnabledEnd;
        public ObscuredInt DayInMonthEnabledStart;
        public ObscuredInt DayInMonthEnabledEnd;
        /// <summary>
        /// Master switch checked first by IsDungeonAvailable; it is private, so other code reads it
        /// only through that method.
        /// </summary>
        ObscuredBool IsAvailable;
        public LegendaryGlobals.HERO_CLASS HeroClass;
        public ObscuredInt XPReqMin;
        public ObscuredInt XPReqMax;
        public ObscuredBool IsOpenDuringEvents;
        public ObscuredBool IsOpenDuringEventBreaks;
        public LegendaryGlobals.STORE_ID StoreId;
        /// <summary>
        /// Filled by DungeonMissionDefinition's constructor, which appends each new mission to its
        /// parent's list.
        /// </summary>
        public List<DungeonMissionDefinition> Missions;


        /// <summary>
        /// Cached close time; MinValue is earlier than any server time, so the first
        /// GetDateWhenDungeonClose call always enters the recompute branch.
        /// </summary>
        DateTime DateWhenDungeonClose = DateTime.MinValue;


        public DungeonDefinition(ObscuredString _dungeonId, ObscuredString _priceType, int? _dayInWeekEnabledStart, int? _dayInWeekEnabledEnd, int? _dayInMonthEnabledStart, int? _dayInMonthEnabledEnd, ObscuredBool _isAvailable, string _heroClass, int? _xpReqMin, int? _xpReqMax, bool _isOpenDuringEvents, bool _isOpenDuringEventBreaks, string _storeId)
        {

            // Each absent bound becomes -1; a window counts as restricted only when both its start
            // and end are set, so a lone start or end has no effect.
            if(_dayInWeekEnabledStart != null)
            {
                DayInWeekEnabledStart = _dayInWeekEnabledStart.Value;
            }
            else
            {
                DayInWeekEnabledStart = -1;
            }

            if (_dayInWeekEnabledEnd != null)
            {
                DayInWeekEnabledEnd = _dayInWeekEnabledEnd.Value;
            }
            else
            {
                DayInWeekEnabledEnd = -1;
            }

            if (_dayInMonthEnabledEnd != null)
            {
                DayInMonthEnabledEnd = _dayInMonthEnabledEnd.Value;
            }
            else
            {
                DayInMonthEnabledEnd = -1;
            }

            if (_dayInMonthEnabledStart != null)
            {
                DayInMonthEnabledStart = _dayInMonthEnabledStart.Value;
            }
            else
            {
                DayInMonthEnabledStart = -1;
            }

            if (_xpReqMin != null)
            {
                XPReqMin = _xpReqMin.Value;
            }
            else
            {
                XPReqMin = -1;
            }

            if (_xpReqMax != null)
            {
                XPReqMax = _xpReqMax.Value;
            }
            else
            {
                XPReqMax = -1;
            }


            // A null class means NONE; any other string must be a HERO_CLASS name or Enum.Parse
            // throws.
            if (_heroClass == null)
            {
                HeroClass = LegendaryGlobals.HERO_CLASS.NONE;
            }
            else
            {
                HeroClass = (LegendaryGlobals.HERO_CLASS)Enum.Parse(typeof(LegendaryGlobals.HERO_CLASS), _heroClass);
            }
            
            // These three parses have no fallback, so an unknown dungeon, price type or store name
            // throws out of the constructor, unlike ItemDefinition.
            DungeonId = (LegendaryGlobals.DUNGEON_ID)Enum.Parse(typeof(LegendaryGlobals.DUNGEON_ID), _dungeonId);
            PriceType = (LegendaryGlobals.VC_TYPE)Enum.Parse(typeof(LegendaryGlobals.VC_TYPE), _priceType);
            StoreId = (LegendaryGlobals.STORE_ID)Enum.Parse(typeof(LegendaryGlobals.STORE_ID), _storeId);
            IsAvailable = _isAvailable;
            IsOpenDuringEvents = _isOpenDuringEvents;
            IsOpenDuringEventBreaks = _isOpenDuringEventBreaks;

            // Starts empty; missions add themselves when constructed with this dungeon as parent.
            Missions = new List<DungeonMissionDefinition>();
        }

        public string DungeonName
        {
            get
            {
                return Utils.GetLocalizedText("Dungeons", DungeonId.ToString(),null);
            }
        }

        public DungeonScriptable UIData
        {
            get
            {
                return AssetManager.instance.DungeonManager.GetDungeon(DungeonId);
            }
        }

        /// <summary>
        /// Compares MissionId, not list position; the first match wins, and a miss logs an error
        /// and returns null.
        /// </summary>
        public DungeonMissionDefinition GetDungeonMissionById(int id)
        {
            foreach(DungeonMissionDefinition def in Missions)
            {
                if(def.MissionId == id)
                {
                    return def;
                }
            }

            Debug.LogError("MISSION ID NOT FOUND : " + DungeonId + " : " + id);
            return null;
        }

        /// <summary>
        /// A close date still ahead of server time is cached and returned on later calls; once it
        /// has passed, it is recomputed for the next calendar window. While the dungeon is
        /// unavailable or has no calendar window, nothing new is cached.
        /// </summary>
        public DateTime GetDateWhenDungeonClose()
        {
            if (DateWhenDungeonClose <= GameInfoManager.instance.ServerTime.GetSoftTime())
            {
                if(IsDungeonAvailable())
                {
                    if (IsMonthDaysRestricted())
                    {
                        // The month window takes precedence over the week window, matching
                        // IsDungeonAvailable. Example: End 20 and today the 15th give daysToAdd 5,
                        // and .Date truncates to midnight on the 20th, the first day
                        // IsDungeonAvailable rejects because End is exclusive.
                        int daysToAdd = DayInMonthEnabledEnd - GameInfoManager.instance.ServerTime.GetSoftTime().Day;

                        DateTime date = GameInfoManager.instance.ServerTime.GetSoftTime().AddDays(daysToAdd).Date;
                        DateWhenDungeonClose = date;

                    }
                    else if (IsWeekDaysRestricted())
                    {
                        // DayOfWeek counts Sunday as 0. Example: End 5 and today Wednesday (3) add
                        // 2 days, giving midnight on Friday, again the first day outside the
                        // window.
                        int daysToAdd = DayInWeekEnabledEnd - ((int)GameInfoManager.instance.ServerTime.GetSoftTime().DayOfWeek);

                        DateTime date = GameInfoManager.instance.ServerTime.GetSoftTime().AddDays(daysToAdd).Date;
                        DateWhenDungeonClose = date;
                    }
                }

                return DateWhenDungeonClose;
            }
            else
            {
                return DateWhenDungeonClose;
            }
        }

        /// <summary>
        /// Gates run in order: master switch, calendar window, XP range, then event state; each
        /// failing gate returns false at once, and only the event flags can make the result true.
        /// </summary>
        public ObscuredBool IsDungeonAvailable()
        {
            bool IsEvent = false;

            if (IsAvailable == false)
            {
                return false;
            }
            else if (IsMonthDaysRestricted())
            {
                // The month-day window is start inclusive and end exclusive: Start 10, End 20
                // opens the 10th through the 19th. When a month window is set, the week window is
                // never checked.
                if (GameInfoManager.instance.ServerTime.GetSoftTime().Day < DayInMonthEnabledStart || GameInfoManager.instance.ServerTime.GetSoftTime().Day >= DayInMonthEnabledEnd)
                {
                    return false;
                }
            }
            else if (IsWeekDaysRestricted())
            {
                // The same half-open rule applies to weekdays with Sunday as 0: Start 1, End 5
                // opens Monday through Thursday.
                if ((int)GameInfoManager.instance.ServerTime.GetSoftTime().DayOfWeek < DayInWeekEnabledStart || (int)GameInfoManager.instance.ServerTime.GetSoftTime().DayOfWeek >= DayInWeekEnabledEnd)
                {
                    return false;
                }
            }

            if (IsXPRestricted())
            {
                // Both XP bounds are inclusive: Min 100, Max 500 accepts a player at exactly 100
                // or 500 XP.
                if(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.XP < XPReqMin || GameInfoManager.instance.PlayerInfo.PlayerDataExtended.XP > XPReqMax)
                {
                    return false;
                }

            }

            // IsOpenDuringEventBreaks admits any event state other than EVENT_IN_PROGRESS and
            // IsOpenDuringEvents admits EVENT_IN_PROGRESS, so a dungeon with both flags false is
            // never available and one with both true is gated only by the checks above.
            if(IsOpenDuringEventBreaks && GameInfoManager.instance.EventInfo.EventState != EventInfo.EVENT_STATE.EVENT_IN_PROGRESS)
            {
                IsEvent = true;
            }

            if(IsOpenDuringEvents && GameInfoManager.instance.EventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS)
            {
                IsEvent = true;
            }


            return IsEvent;
        }

        /// <summary>
        /// True only when both month bounds are set; -1 in either turns the month window off.
        /// </summary>
        public bool IsMonthDaysRestricted()
        {
            if((int)DayInMonthEnabledStart != -1 && (int)DayInMonthEnabledEnd != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only when both weekday bounds are set; this is consulted only when no month window
        /// applies.
        /// </summary>
        public bool IsWeekDaysRestricted()
        {
            if ((int)DayInWeekEnabledStart != -1 && (int)DayInWeekEnabledEnd != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only when both XP bounds are set; a single bound is ignored.
        /// </summary>
        public bool IsXPRestricted()
        {
            if ((int)XPReqMin != -1 && (int)XPReqMax != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// One mission of a dungeon, holding its enemy waves and three reward lists that start empty
    /// and are filled by callers.
    /// </summary>
    public class DungeonMissionDefinition
    {
        public ObscuredInt MissionId;
        public ObscuredInt Cost;
        public LegendaryGlobals.AFFINITY Affinity;
        public DungeonDefinition Parent;

        public List<EnemyWave> EnemyWaves;
        public List<GameItems.GameItem> PossibleRewards;

        public List<GameItems.GameItem> FirstVictoryRewards;

        public List<GameItems.GameItem> GuaranteedRewards;

        public DungeonMissionDefinition(int _missionId, string _affinity, int _cost, DungeonDefinition _parent)
        {
            // Affinity must parse or Enum.Parse throws; this runs before the parent link, so a
            // failed parse leaves the parent's Missions list untouched.
            Affinity = (LegendaryGlobals.AFFINITY)Enum.Parse(typeof(LegendaryGlobals.AFFINITY), _affinity);
            MissionId = _missionId;
            Cost = _cost;
            EnemyWaves = new List<EnemyWave>();

            PossibleRewards = new List<GameItems.GameItem>();
            FirstVictoryRewards = new List<GameItems.GameItem>();
            GuaranteedRewards = new List<GameItems.GameItem>();


            Parent = _parent;
            // Registers the mission with its parent as a side effect, so _parent must not be null;
            // constructing the same mission twice adds it twice, and GetDungeonMissionById then
            // returns the first.
            Parent.Missions.Add(this);
        }

        /// <summary>
        /// Sets the wave's back-reference before adding it, so each wave added here can reach its
        /// mission; waves added directly to EnemyWaves do not get that link.
        /// </summary>
        public void AddWave(EnemyWave _waveToAdd)
        {
            _waveToAdd.Parent = this;
            EnemyWaves.Add(_waveToAdd);
        }

        /// <summary>
        /// Matches the wave's Id field, not its position in the list; returns the first match, or
        /// null without logging.
        /// </summary>
        public EnemyWave GetWave(int _waveNumber)
        {
            foreach (EnemyWave wave in EnemyWaves)
            {
                if (wave.Id == _waveNumber)
                {
                    return wave;
                }
            }

            return null;
        }

        /// <summary>
        /// A numbered wave whose enemy list starts empty; Parent is set when the wave goes through
        /// AddWave.
        /// </summary>
        public class EnemyWave
        {
            public ObscuredInt Id;
            public List<CampaignMissionDefinitions.BattleEnemy> Enemies;
            public DungeonMissionDefinition Parent;

            public EnemyWave(int _waveId)
            {
                Id = _waveId;
                Enemies = new List<CampaignMissionDefinitions.BattleEnemy>();
            }
        }
    }
}

/// <summary>
/// Lookup table of goodie timer definitions, filled by callers.
/// </summary>
public class GoodieTimersDefinitions
{
    public List<GoodieTimersDefinition> GoodieTimersList = new List<GoodieTimersDefinition>();

    public GoodieTimersDefinitions()
    {

    }

    /// <summary>
    /// Returns the first match by id, or null without logging.
    /// </summary>
    public GoodieTimersDefinition GetGoodieTimerDefinition(LegendaryGlobals.GOODIE_TIMER_ID _goodieTimerId)
    {
        foreach (GoodieTimersDefinition GoodieTimerDef in GoodieTimersList)
        {
            if (GoodieTimerDef.GoodieTimerId == _goodieTimerId)
            {
                return GoodieTimerDef;
            }
        }
        return null;
    }

    /// <summary>
    /// Static timer data plus weekday, XP and event gates, with -1 marking an absent bound.
    /// </summary>
    public class GoodieTimersDefinition
    {
        public LegendaryGlobals.GOODIE_TIMER_ID GoodieTimerId;
        public ObscuredLong Duration;
        public LegendaryGlobals.VC_TYPE PriceType;
        public ObscuredInt Price;

        public ObscuredInt DayInWeekEnabledStart;
        public ObscuredInt DayInWeekEnabledEnd;

        /// <summary>
        /// Event number the timer is tied to; -1 means it is not tied to a specific event.
        /// </summary>
        public ObscuredInt Event;

        public ObscuredBool IsOpen;

        public LegendaryGlobals.HERO_CLASS HeroClass;
        public ObscuredInt XPReqMin;
        public ObscuredInt XPReqMax;
        public ObscuredBool IsOpenOnlyDuringEvents;

        public GameItems RewardsGuaranteed;
        public GameItems RewardsRandom;


        public GoodieTimersDefinition(ObscuredString _goodieTimerId, ObscuredLong _duration, ObscuredInt _price, ObscuredString _priceType, int? _dayInWeekEnabledStart, int? _dayInWeekEnabledEnd, int? _event, ObscuredBool _isAvailable, string _heroClass, int? _xpReqMin, int? _xpReqMax, bool _isAvailableOnlyDuringEvents)
        {

            // Missing event, weekday and XP values become -1, which the Is...Restricted methods
            // read as no restriction.
            if (_event != null)
            {
                Event = _event.Value;
            }
            else
            {
                Event = -1;
            }

            if (_dayInWeekEnabledStart != null)
            {
                DayInWeekEnabledStart = _dayInWeekEnabledStart.Value;
            }
            else
            {
                DayInWeekEnabledStart = -1;
            }

            if (_dayInWeekEnabledEnd != null)
            {
                DayInWeekEnabledEnd = _dayInWeekEnabledEnd.Value;
            }
            else
            {
                DayInWeekEnabledEnd = -1;
            }

            if (_xpReqMin != null)
            {
                XPReqMin = _xpReqMin.Value;
            }
            else
            {
                XPReqMin = -1;
            }

            if (_xpReqMax != null)
            {
                XPReqMax = _xpReqMax.Value;
            }
            else
            {
                XPReqMax = -1;
            }


            if (_heroClass == null)
            {
                HeroClass = LegendaryGlobals.HERO_CLASS.NONE;
            }
            else
            {
                HeroClass = (LegendaryGlobals.HERO_CLASS)Enum.Parse(typeof(LegendaryGlobals.HERO_CLASS), _heroClass);
            }


            // These parses have no fallback and throw on unknown names.
            GoodieTimerId = (LegendaryGlobals.GOODIE_TIMER_ID)Enum.Parse(typeof(LegendaryGlobals.GOODIE_TIMER_ID), _goodieTimerId);
            Price = _price;
            PriceType = (LegendaryGlobals.VC_TYPE)Enum.Parse(typeof(LegendaryGlobals.VC_TYPE), _priceType);
            Duration = _duration;
            IsOpen = _isAvailable;
            IsOpenOnlyDuringEvents = _isAvailableOnlyDuringEvents;

            // Reward sets start empty for callers to fill.
            RewardsGuaranteed = new GameItems(); ;
            RewardsRandom = new GameItems();
        }

        public string TimerName
        {
            get
            {
                return Utils.GetLocalizedText("GoodieTimers", GoodieTimerId.ToString(),null);
            }
        }

        public GoodieTimerScriptable UIData
        {
            get
            {
                return AssetManager.instance.GoodieTimersManager.GetGoodieTimer(GoodieTimerId);
            }
        }


        /// <summary>
        /// Every gate must pass; unlike IsDungeonAvailable, a timer with no restrictions and IsOpen
        /// true is available outside events too.
        /// </summary>
        public ObscuredBool IsTimerAvailable()
        {

            if (IsWeekDaysRestricted())
            {
                // This reads DateTime.UtcNow rather than the server soft time used by the dungeon
                // checks, and the end day is inclusive: Start 1, End 5 opens Monday through
                // Friday.
                if ((int)System.DateTime.UtcNow.DayOfWeek < DayInWeekEnabledStart || (int)System.DateTime.UtcNow.DayOfWeek > DayInWeekEnabledEnd)
                {
                    return false;
                }
            }


            if (IsXPRestricted())
            {
                // The lower XP bound is compared as a rank with 20 ranks of slack: if XPReqMin
                // maps to rank 30, a player of rank 10 or more passes and rank 9 fails.
                if (Utils.XPtoRank(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.XP) < Utils.XPtoRank(XPReqMin) - 20)
                {
                    return false;
                }

                // The upper bound is compared in raw XP and is inclusive.
                if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.XP > XPReqMax)
                {
                    return false;
                }
            }

            if (IsEventRestricted())
            {
                // A timer tied to an event needs that exact event number to be current and also in
                // progress.
                if (GameInfoManager.instance.EventInfo.EventNumber != Event || GameInfoManager.instance.EventInfo.EventState != EventInfo.EVENT_STATE.EVENT_IN_PROGRESS)
                {
                    return false;
                }
            }


            // Separately from Event, this flag requires some event to be in progress, whatever its
            // number.
            if (IsOpenOnlyDuringEvents == true && GameInfoManager.instance.EventInfo.EventState != EventInfo.EVENT_STATE.EVENT_IN_PROGRESS)
            {
                return false;
            }


            // IsOpen is checked last; because every gate only returns false on failure, reordering
            // the gates would not change the result.
            if (IsOpen == false)
            {
                return false;
            }
            
            return true;
        }



        /// <summary>
        /// Both weekday bounds must be set; a single -1 turns the weekday gate off.
        /// </summary>
        public bool IsWeekDaysRestricted()
        {
            if ((int)DayInWeekEnabledStart != -1 && (int)DayInWeekEnabledEnd != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Both XP bounds must be set for the rank and XP checks in IsTimerAvailable to run.
        /// </summary>
        public bool IsXPRestricted()
        {
            if ((int)XPReqMin != -1 && (int)XPReqMax != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only Event is tested here; the event number and state themselves are compared in
        /// IsTimerAvailable.
        /// </summary>
        public bool IsEventRestricted()
        {
            if ((int)Event != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

}



/// <summary>
/// Lookup table of hero class definitions, filled by callers.
/// </summary>
public class HeroClassesDefinitions
{
    public List<HeroClassDefinition> HeroClassesList = new List<HeroClassDefinition>();

    public HeroClassesDefinitions()
    {

    }

    /// <summary>
    /// Returns the first match by class, or null without logging.
    /// </summary>
    public HeroClassDefinition GetHeroClassDefinition(LegendaryGlobals.HERO_CLASS _heroClass)
    {
        foreach (HeroClassDefinition heroClassDef in HeroClassesList)
        {
            if (heroClassDef.HeroClass == _heroClass)
            {
                return heroClassDef;
            }
        }
        return null;
    }

    public class HeroClassDefinition
    {
        public LegendaryGlobals.HERO_CLASS HeroClass;
        public ObscuredInt TalentEffectAmount;
        public LegendaryGlobals.CARD_TYPE TalentEnemyTypeAffected;

        /// <summary>
        /// Both names must parse or the constructor throws; there is no NONE fallback here.
        /// </summary>
        public HeroClassDefinition(string _heroClass, int _talentEffectAmount, string _talentEnemyTypeAffected)
        {
            HeroClass = (LegendaryGlobals.HERO_CLASS)Enum.Parse(typeof(LegendaryGlobals.HERO_CLASS), _heroClass);
            TalentEffectAmount = _talentEffectAmount;
            TalentEnemyTypeAffected = (LegendaryGlobals.CARD_TYPE)Enum.Parse(typeof(LegendaryGlobals.CARD_TYPE), _talentEnemyTypeAffected);
        }

        public HeroClassScriptable HeroDataUI
        {
            get
            {
                // Fetched from AssetManager on each access and not cached.
                return AssetManager.instance.HeroClassManager.GetHeroClass(HeroClass);
            }
        }

        public ObscuredString HeroName
        {
            get
            {
                // Name and description come from separate localization tables keyed by the same
                // enum name; the returned string is converted implicitly to ObscuredString.
                return Utils.GetLocalizedText("HeroClass", HeroClass.ToString(),null);
            }
        }
        public ObscuredString HeroDescription
        {
            get
            {
                return Utils.GetLocalizedText("HeroDescription", HeroClass.ToString(),null);
            }
        }
    }

}

/// <summary>
/// Lookup table of enemy ability definitions, filled by callers.
/// </summary>
public class EnemyAbilitiesDefinitions
{
    public List<EnemyAbilityDefinition> EnemyAbilitiesDefinitionsList = new List<EnemyAbilityDefinition>();

    public EnemyAbilitiesDefinitions()
    {

    }

    /// <summary>
    /// Returns the first match by ability id; a miss logs a warning and returns null.
    /// </summary>
    public EnemyAbilityDefinition GetEnemyAbilitylDefinition(LegendaryGlobals.ENEMY_ABILITY _abilityId)
    {
        foreach (EnemyAbilityDefinition EnemyAbilityDef in EnemyAbilitiesDefinitionsList)
        {
            if (EnemyAbilityDef.AbilityId == _abilityId)
            {
                return EnemyAbilityDef;
            }
        }

        Debug.LogWarning("Enemy Ability not found! : " + _abilityId);
        return null;
    }

    /// <summary>
    /// Min and max ranges for one enemy ability's frequency, damage and speed, plus a static flag.
    /// </summary>
    public class EnemyAbilityDefinition
    {
        public LegendaryGlobals.ENEMY_ABILITY AbilityId;
        public ObscuredInt FrequencyMin;
        public ObscuredInt FrequencyMax;
        public ObscuredInt DamageMin;
        public ObscuredInt DamageMax;
        public ObscuredInt SpeedMin;
        public ObscuredInt SpeedMax;
        public ObscuredBool IsStatic;
        

        public EnemyAbilityDefinition(string _abilityId, int? _frequencyMin, int? _frequencyMax, int? _damageMin, int? _damageMax, int? _speedMin, int? _speedMax, bool? _isStatic)
        {
            // The id must parse or this throws.
            AbilityId = (LegendaryGlobals.ENEMY_ABILITY)Enum.Parse(typeof(LegendaryGlobals.ENEMY_ABILITY), _abilityId);
            // Missing numbers become 0 rather than -1, so nothing marks them as unset; e.g. a null
            // DamageMax is stored as 0.
            FrequencyMin = _frequencyMin.HasValue ? _frequencyMin.Value : 0;
            FrequencyMax = _frequencyMax.HasValue ? _frequencyMax.Value : 0;
            DamageMin = _damageMin.HasValue ? _damageMin.Value : 0;
            DamageMax = _damageMax.HasValue ? _damageMax.Value : 0;
            SpeedMin = _speedMin.HasValue ? _speedMin.Value : 0;
            SpeedMax = _speedMax.HasValue ? _speedMax.Value : 0;
            // A missing IsStatic defaults to true, unlike the item flags above, which default to
            // false.
            IsStatic = _isStatic.HasValue ? _isStatic.Value : true;
        }

       

        
    }


}
