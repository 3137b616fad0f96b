/*
 * Keeps the player's campaign progress as one flat list of mission records, each keyed by campaign
 * id and mission id and holding a completion time. Stars are never stored: each record works them
 * out from its time and from the mission definition fetched from GameInfoManager. Campaign-level
 * queries filter the flat list by campaign id and then sum or check those stars. Looking up a
 * missing record creates and stores a placeholder with time -1, so later queries see it as an
 * unplayed mission. MaxCampaignReached picks the highest campaign that has records and moves on to
 * the next one once every defined mission there has at least one star.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CampaignMissions
{
    /// <summary>
    /// One list for all campaigns; records are told apart only by the (CampaignId, Id) pair, and
    /// AddMission does not check for an existing pair.
    /// </summary>
    public List<CampaignMission> MissonsList_Campaign = new List<CampaignMission>();

    /// <summary>
    /// Linear search on the (campaign, mission) pair. On a miss it appends and returns a fresh
    /// record with time -1, so a lookup grows the list. Later star totals and campaign queries then
    /// include that zero-star record.
    /// </summary>
    public CampaignMission GetMissionById(int chapterId, int _id)
    {
        foreach (CampaignMission mission in MissonsList_Campaign)
        {
            if (mission.Id == _id && mission.CampaignId == chapterId)
            {
                return mission;
            }
        }

        // Time -1 is the unplayed marker that NeverPlayedThisMission tests and that Stars turns
        // into 0 stars.
        CampaignMission m = new CampaignMission(chapterId, _id, -1);
        AddMission(m); return m;
    }

    public void AddMission(CampaignMission _missionToAdd)
    {
        MissonsList_Campaign.Add(_missionToAdd);
    }

    /// <summary>
    /// Starts from true and clears the flag if any record has fewer than 3 stars. Only records
    /// already in the list are checked, so a campaign with no records counts as mastered.
    /// </summary>
    public bool IsCampaignMastered(int _campaignId)
    {
        bool mastered = true;
        List<CampaignMission> missionsList = GetMissionsListByCampaignId(_campaignId);

        foreach(CampaignMission mission in missionsList)
        {
            if (mission.Stars < 3)
            {
                mastered = false;
            }
        }

        return mastered;
    }

    /// <summary>
    /// Starts at 1, so an empty list yields campaign 1. It takes the highest CampaignId among the
    /// records and then counts that campaign's records with at least one star. If that count equals
    /// the number of defined missions, it returns the next campaign, but never past CampaignsCount.
    /// Example: highest records in campaign 2, all 5 of its 5 definitions starred, CampaignsCount
    /// 4: the result is 3.
    /// </summary>
    public ObscuredInt MaxCampaignReached()
    {
        int campaignReached = 1;

        foreach (CampaignMission mission in MissonsList_Campaign)
        {
            if (mission.CampaignId > campaignReached)
            {
                campaignReached = mission.CampaignId;
            }
        }

        Debug.Log("Campaign " + campaignReached + ": Player missions count :" + GetMissionsListByCampaignId(campaignReached).Count + " / Missions total : " + GameInfoManager.instance.CampaignMissionDefinitions.GetMissionsListByCampaignId(campaignReached).Count);

        int starsCount = 0;
        foreach (CampaignMission mission in GetMissionsListByCampaignId(campaignReached))
        {
            if (mission.Stars > 0)
            {
                starsCount++;
            }
        }

        // Compares a count of player records with a count of definitions, so it works only while
        // the records of that campaign match the definitions one to one.
        if (starsCount == GameInfoManager.instance.CampaignMissionDefinitions.GetMissionsListByCampaignId(campaignReached).Count)
        {
            // Caps the result so the last campaign is never exceeded.
            if (campaignReached < GameInfoManager.instance.CampaignMissionDefinitions.CampaignsCount)
            {
                campaignReached++;
            }
        }
            
        return campaignReached;
    }

    /// <summary>
    /// Builds a new list on each call, so callers can change it without touching the stored
    /// records; an unknown id gives an empty list.
    /// </summary>
    public List<CampaignMission> GetMissionsListByCampaignId(int _chapterId)
    {
        List<CampaignMission> missionsList = new List<CampaignMission>();

        foreach (CampaignMission mission in MissonsList_Campaign)
        {
            if (mission.CampaignId == _chapterId)
            {
                missionsList.Add(mission);
            }
        }

        return missionsList;
    }

    /// <summary>
    /// Sums the derived stars over one campaign's records; each Stars read looks its definition up
    /// again.
    /// </summary>
    public int GetStarsCount(int _chapterId)
    {
        List<CampaignMission> missionsCampaignList = GetMissionsListByCampaignId(_chapterId);

        int Stars = 0;
        foreach (CampaignMission mission in missionsCampaignList)
        {
            Stars += mission.Stars;
        }
        return Stars;
    }

    /// <summary>
    /// The same total over every record in every campaign.
    /// </summary>
    public int GetStarsCount()
    {
        int Stars = 0;
        foreach(CampaignMission mission in MissonsList_Campaign)
        {
            Stars += mission.Stars;
        }
        return Stars;
    }

    /// <summary>
    /// One player record for one mission; its star rating is computed on demand from Time and the
    /// matching definition.
    /// </summary>
    public class CampaignMission
    {
        public ObscuredInt CampaignId;
        public ObscuredInt Id;
        /// <summary>
        /// Completion time: -1 means never played, and a positive value earns at least one star.
        /// Smaller times meet more star limits.
        /// </summary>
        public ObscuredInt Time;

        public CampaignMission(ObscuredInt _chapterId, ObscuredInt _missionId, ObscuredInt _time)
        {
            this.CampaignId = _chapterId;
            this.Time = _time;
            this.Id = _missionId;
        }

        /// <summary>
        /// Time of 0 or less gives 0 stars. Otherwise it gives 1 star, plus one for each limit the
        /// time is at or under. Example: limits 60 and 45 with a time of 50 give 2 stars, and a
        /// time of 40 gives 3.
        /// </summary>
        public ObscuredInt Stars
        {
            get
            {
                int Stars = 0;
                // Read once into a local so the two limit checks share one definition lookup.
                CampaignMissionDefinitions.CampaignMissionDefinition campaignMissionDefinition = Definition;

                if (Time > 0)
                {
                    Stars++;
                    if (Time <= campaignMissionDefinition.Star2TimeLimit)
                        Stars++;
                    if (Time <= campaignMissionDefinition.Star3TimeLimit)
                        Stars++;
                }

                return Stars;
            }
        }

        public bool NeverPlayedThisMission
        {
            get
            {
                return Time == -1;
            }
        }

        /// <summary>
        /// Not cached: each access asks GameInfoManager for the definition that matches this
        /// record's campaign and mission ids.
        /// </summary>
        public CampaignMissionDefinitions.CampaignMissionDefinition Definition
        {
            get
            {
                return GameInfoManager.instance.CampaignMissionDefinitions.GetCampaignMission(CampaignId, Id);
            }
        }
    }
}
