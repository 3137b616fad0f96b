/*
 * Holds the campaign mission table. Each CampaignMissionDefinition carries its campaign and
 * mission ids, star time limits, energy cost, affinity, enemy waves and reward lists, and each
 * EnemyWave holds BattleEnemy entries plus a back reference to its mission. AddMissionDefinition
 * appends to one flat list and keeps CampaignsCount at the highest campaign id seen, and every
 * lookup scans that list in order. Missions are built first, then waves are attached through
 * AddWave so that each wave's Parent is set.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class CampaignMissionDefinitions
{
    /// <summary>
    /// This is the highest CampaignId passed through AddMissionDefinition, not a count of distinct
    /// campaigns, so campaigns 1, 2 and 5 give 5; missions added straight to CampaignMissions leave
    /// it unchanged.
    /// </summary>
    public ObscuredInt CampaignsCount = 0;

    public List<CampaignMissionDefinition> CampaignMissions = new List<CampaignMissionDefinition>();

    /// <summary>
    /// Returns the first mission in list order that matches both ids, so with a duplicate pair the
    /// earlier one wins; returns null when nothing matches.
    /// </summary>
    public CampaignMissionDefinition GetCampaignMission(int _campaignId, int _missionId)
    {
        foreach (CampaignMissionDefinition _mission in CampaignMissions)
        {
            if (_mission.CampaignId == _campaignId && _mission.MissionId == _missionId)
            {
                return _mission;
            }
        }
        return null;
    }
    /// <summary>
    /// Builds a new list on each call, so sorting or editing the result leaves CampaignMissions
    /// untouched; an unknown campaign gives an empty list.
    /// </summary>
    public List<CampaignMissionDefinition> GetMissionsListByCampaignId(int _campaignId)
    {
        List<CampaignMissionDefinition> _list = new List<CampaignMissionDefinition>();
        foreach (CampaignMissionDefinition _mission in CampaignMissions)
        {
            if (_mission.CampaignId == _campaignId)
            {
                _list.Add(_mission);
            }
        }
        // Sorts by MissionId ascending, so missions added as 3, 1, 2 come back as 1, 2, 3;
        // List.Sort is not stable, so missions with equal ids may swap.
        _list.Sort(delegate (CampaignMissionDefinition a, CampaignMissionDefinition b) { return a.MissionId.CompareTo(b.MissionId); });
        return _list;
    }

    public void AddMissionDefinition(CampaignMissionDefinition _mission)
    {
        CampaignMissions.Add(_mission);
        if (CampaignsCount < _mission.CampaignId)
        {
            CampaignsCount = _mission.CampaignId;
        }
    }

    /// <summary>
    /// Counts three stars for each mission in the given campaign, so 10 missions give 30; the
    /// sorted list is used only for its length.
    /// </summary>
    public int GetTotalStarsCount(int _chapterId)
    {

        List<CampaignMissionDefinition> _missions = GetMissionsListByCampaignId(_chapterId);
        int _total = 0;
        foreach (CampaignMissionDefinition _mission in _missions)
        {
            _total += 3;
        }
        return _total;
    }
    /// <summary>
    /// Applies the same three-per-mission rule to every mission of every campaign.
    /// </summary>
    public int GetTotalStarsCount()
    {

		int _total = 0;
        foreach (CampaignMissionDefinition _mission in CampaignMissions)
        {
            _total += 3;
        }
        return _total;
    }

    public class CampaignMissionDefinition
    {
        public ObscuredInt CampaignId;
        public ObscuredInt MissionId;
        public ObscuredInt Star2TimeLimit;
        public ObscuredInt Star3TimeLimit;
        public ObscuredInt EnergyCost;
        public LegendaryGlobals.AFFINITY Affinity;

        public List<EnemyWave> EnemyWaves;
        public List<GameItems.GameItem> PossibleRewards;
        public List<GameItems.GameItem> FirstVictoryRewards;
        public bool BossLevel;
		public bool TreasureGoblinLevel;

        /// <summary>
        /// Enum.Parse throws for an affinity name that AFFINITY lacks; a null boss or treasure
        /// goblin flag is stored as false.
        /// </summary>
        public CampaignMissionDefinition(int _campaignId, int _missionId, string _affinity, int _energyCost, int _star2TimeLimit, int _star3TimeLimit, System.Nullable<bool> _bossLevel, System.Nullable<bool> _treasureGoblinLevel)
        {
            Affinity = (LegendaryGlobals.AFFINITY)System.Enum.Parse(typeof(LegendaryGlobals.AFFINITY), _affinity);
            CampaignId = _campaignId;
            MissionId = _missionId;
            Star2TimeLimit = _star2TimeLimit;
            Star3TimeLimit = _star3TimeLimit;
            EnergyCost = _energyCost;
            EnemyWaves = new List<EnemyWave>();
            PossibleRewards = new List<GameItems.GameItem>();
            FirstVictoryRewards = new List<GameItems.GameItem>();
            BossLevel = _bossLevel.HasValue ? _bossLevel.Value : false;
			TreasureGoblinLevel = _treasureGoblinLevel.HasValue ? _treasureGoblinLevel.Value : false;


        }
        /// <summary>
        /// The back reference is set before the add, so code that holds only a wave can reach its
        /// mission.
        /// </summary>
        public void AddWave(EnemyWave _waveToAdd)
        {
            _waveToAdd.Parent = this;
            EnemyWaves.Add(_waveToAdd);
        }

        /// <summary>
        /// Matches on the wave's Id rather than its position in EnemyWaves; the first match wins
        /// and null is returned when none matches.
        /// </summary>
        public EnemyWave GetWave(int _waveNumber)
        {
            foreach (EnemyWave _wave in EnemyWaves)
            {
                if (_wave.Id == _waveNumber)
                {
                    return _wave;
                }
            }
            return null;
        }
    }

    public class EnemyWave
    {
        public ObscuredInt Id;
        public List<BattleEnemy> Enemies;
        public CampaignMissionDefinition Parent;

        public EnemyWave(int _waveId)
        {
            Id = _waveId;
            Enemies = new List<BattleEnemy>();
        }

    }

    public class BattleEnemy
    {
        public LegendaryGlobals.CARD_ID EnemyId;
        public ObscuredInt Health;
        public List<LegendaryGlobals.ENEMY_ABILITY> Abilities = new List<LegendaryGlobals.ENEMY_ABILITY>();

        /// <summary>
        /// Enum.Parse throws for an unknown card or ability name, and a null ability list throws in
        /// the loop; abilities keep the order of _abilities.
        /// </summary>
        public BattleEnemy(string _enemyId, int _health, List<string> _abilities)
        {
            EnemyId = (LegendaryGlobals.CARD_ID)System.Enum.Parse(typeof(LegendaryGlobals.CARD_ID), _enemyId);
            Health = _health;

            foreach (string _eAbility in _abilities)
            {
                Abilities.Add((LegendaryGlobals.ENEMY_ABILITY)System.Enum.Parse(typeof(LegendaryGlobals.ENEMY_ABILITY), _eAbility));
            }
        }
    }

}
