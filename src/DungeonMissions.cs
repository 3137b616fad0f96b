/*
 * Stores the player's progress on dungeon missions, keyed by dungeon id and mission id, and looks
 * up each mission's definition from GameInfoManager when it is first needed.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

public class DungeonMissions
{
    public List<DungeonMission> DungeonMissions_List = new List<DungeonMission>();

    public class DungeonMission
    {
        public LegendaryGlobals.DUNGEON_ID DungeonId;
        public ObscuredInt Id;
        public ObscuredBool IsFinished;

        private DungeonDefinitions.DungeonMissionDefinition definition;

        public DungeonMission(string _dungeonId, ObscuredInt _missionId, ObscuredBool _isFinished)
        {
            // Enum.Parse throws if the string names no dungeon id; GetMissionById passes the
            // enum's own name, so its strings always parse back.
            DungeonId = (LegendaryGlobals.DUNGEON_ID)Enum.Parse(typeof(LegendaryGlobals.DUNGEON_ID), _dungeonId);
            IsFinished = _isFinished;
            Id = _missionId;
        }

        public DungeonDefinitions.DungeonMissionDefinition Definition
        {
            get
            {
                // The definition is fetched on first access and cached; a null result is fetched
                // again on the next access.
                if (definition == null)
                {
                    definition = GameInfoManager.instance.DungeonDefinitions.GetDungeonDefinition(DungeonId).GetDungeonMissionById(Id);
                }

                return definition;
            }
        }
    }

    public DungeonMission GetMissionById(LegendaryGlobals.DUNGEON_ID dungeonId, int _id)
    {
        foreach (DungeonMission mission in DungeonMissions_List)
        {
            if (mission.Id == _id && mission.DungeonId == dungeonId)
            {
                return mission;
            }
        }
        
        // With no stored record, a new unfinished mission is added and returned, so this never
        // returns null and later calls return the same object.
        Debug.Log("Nemam  zazanymy o teto misi : " + dungeonId + " : " + _id);
        DungeonMission newMission = new DungeonMission(dungeonId.ToString(),_id,false);
        AddMission(newMission);
        return newMission;
    }

    public void AddMission(DungeonMission _missionToAdd)
    {
        DungeonMissions_List.Add(_missionToAdd);
    }

    public List<DungeonMission> GetMissionsListByDungeon(LegendaryGlobals.DUNGEON_ID _dungeonId)
    {
        // A new list each call, empty when the dungeon has no stored missions; changing it leaves
        // DungeonMissions_List untouched.
        List<DungeonMission> returnList = new List<DungeonMission>();

        foreach (DungeonMission mission in DungeonMissions_List)
        {
            if (mission.DungeonId == _dungeonId)
            {
                returnList.Add(mission);
            }
        }

        return returnList;
    }
}
