/*
 * Holds leaderboard reward entries, each tied to a league, a leaderboard type and an inclusive
 * rank range, and answers lookups by scanning the list in stored order. Each entry's constructor
 * turns league and type names into enum values and treats a missing upper rank as open-ended. The
 * rank lookups return the first entry whose range contains the rank, so list order decides which
 * entry wins where ranges overlap. The filter methods return a new list of every matching entry.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardEventRewardsDefinitions
{
    public List<EventRewardDefiniton> EventRewardsDefinitons = new List<EventRewardDefiniton>();

    public class EventRewardDefiniton
    {
        public LegendaryGlobals.LEAGUE League;
        public LegendaryGlobals.LEADERBOARD_TYPE LeaderboardType;
        public ObscuredInt RankMin;
        public ObscuredInt RankMax;
        public GameItems Rewards;
        public GameItems RewardsGuild;

        /// <summary>
        /// Enum.Parse throws if a name matches no enum value. A null _rankMax becomes int.MaxValue,
        /// so an entry with min 51 and no max covers every rank from 51 upward.
        /// </summary>
        public EventRewardDefiniton(string _league, string _type, int _rankMin, int? _rankMax)
        {
            League = (LegendaryGlobals.LEAGUE)Enum.Parse(typeof(LegendaryGlobals.LEAGUE), _league);
            LeaderboardType = (LegendaryGlobals.LEADERBOARD_TYPE)Enum.Parse(typeof(LegendaryGlobals.LEADERBOARD_TYPE), _type);
            RankMin = _rankMin;

            if (_rankMax == null)
            {
                RankMax = int.MaxValue;
            }
            else
            {
                RankMax = (int)_rankMax;
            }

            // Both reward collections start empty and are filled after construction.
            Rewards = new GameItems();
            RewardsGuild = new GameItems();
        }
    }

    public LeaderboardEventRewardsDefinitions()
    {

    }

    /// <summary>
    /// Only league and rank are compared here; leaderboard type is ignored. With ranges 1–10 and
    /// 11–open, rank 11 matches the second entry. When nothing matches, a warning is logged and
    /// null is returned, so callers must handle null.
    /// </summary>
    public EventRewardDefiniton GetRewardsForLeagueAndRank(LegendaryGlobals.LEAGUE league, int rank)
    {
        foreach (EventRewardDefiniton reward in EventRewardsDefinitons)
        {
            if (reward.League == league && rank >= reward.RankMin && rank <= reward.RankMax)
            {
                return reward;
            }
        }
        Debug.LogWarning("NO REWARD for this league and rank FOUND! please add it!" + league + " / " + rank);
        return null;
    }

    public List<EventRewardDefiniton> GetAllRewardsForLeague(LegendaryGlobals.LEAGUE league)
    {
        List<EventRewardDefiniton> rewards = new List<EventRewardDefiniton>();
        foreach (EventRewardDefiniton reward in EventRewardsDefinitons)
        {
            if (reward.League == league)
            {
                rewards.Add(reward);
            }
        }
        return rewards;
    }

    public List<EventRewardDefiniton> GetAllRewardsForType(LegendaryGlobals.LEADERBOARD_TYPE type)
    {
        List<EventRewardDefiniton> rewards = new List<EventRewardDefiniton>();
        foreach (EventRewardDefiniton reward in EventRewardsDefinitons)
        {
            if (reward.LeaderboardType == type)
            {
                rewards.Add(reward);
            }
        }
        return rewards;
    }

    /// <summary>
    /// Same first-match scan, but keyed on leaderboard type and ignoring league; it also logs and
    /// returns null when nothing matches.
    /// </summary>
    public EventRewardDefiniton GetRewardsForTypeAndRank(LegendaryGlobals.LEADERBOARD_TYPE type, int rank)
    {
        foreach (EventRewardDefiniton reward in EventRewardsDefinitons)
        {
            if (reward.LeaderboardType == type && rank >= reward.RankMin && rank <= reward.RankMax)
            {
                return reward;
            }
        }
        Debug.LogWarning("NO REWARD for this league and rank FOUND! please add it!");
        return null;
    }
}
