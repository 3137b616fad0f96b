/*
 * Holds a guild's details and member list, with lookups by player id, an online count and a check
 * for being full against the server limit. AddMember links each member back to this guild, and
 * PrintGuild relies on that link when it logs each member's guild id.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class GuildInfo {
    public string GuildID;
    public string Description;
    public string CountryId;

    public LegendaryGlobals.RECRUITMENT_TYPE Recruitment_Type;
    public GuildmemberInfo Guildmaster;

    public List<GuildmemberInfo> Members = new List<GuildmemberInfo>();

    public GuildInfo() {
    }

    public GuildInfo(string _guildID, string _description, string _countryId, LegendaryGlobals.RECRUITMENT_TYPE _recruitment_Type, GuildmemberInfo _guildmaster,
        List<GuildmemberInfo> _members) {
        GuildID = _guildID;
        CountryId = _countryId;
        Description = _description;
        Recruitment_Type = _recruitment_Type;
        Guildmaster = _guildmaster;
        // Keeps the caller's list itself, not a copy, so outside changes show here; a null list
        // makes add, lookup and count throw. Members passed in here don't get Guild set; only
        // AddMember sets it.
        Members = _members;
    }

    public void AddMember(GuildmemberInfo _member) {
        _member.Guild = this;
        Members.Add(_member);
    }

    public void RemoveMember(string _playerId) {
        GuildmemberInfo memberToRemove = null;

        // Scans the whole list and keeps the last match, so with duplicate ids only the last entry
        // is removed; an unknown id changes nothing.
        foreach (GuildmemberInfo member in Members) {
            if (member.PlayerID == _playerId) {
                memberToRemove = member;
            }
        }

        if (memberToRemove != null)
            Members.Remove(memberToRemove);
    }


    /// <summary>
    /// Returns the first member with a matching id, or null.
    /// </summary>
    public GuildmemberInfo GetGuildMember(string _playerID) {
        foreach (GuildmemberInfo member in Members) {
            if (member.PlayerID == _playerID) {
                return member;
            }
        }

        return null;
    }

    public int NumberOfOnlineMembers() {
        int num = 0;

        foreach (GuildmemberInfo guildMemberInfo in Members) {
            if (guildMemberInfo.IsOnline) {
                num++;
            }
        }

        return num;
    }

    public bool IsGuildFull() {
        // Counts as full at or above the limit: with a limit of 30, exactly 30 members is already
        // full.
        return Members.Count >= GameInfoManager.instance.ServerDefinitions.MaxGuildMembers;
    }


    public void PrintGuild() {
        Debug.Log("***********BASE INFO******************");
        Debug.Log("GuildID: " + GuildID);
        Debug.Log("Description: " + Description);
        Debug.Log("Recruitment_Type: " + Recruitment_Type);
        Debug.Log("Guildmaster: " + Guildmaster.PlayerName);
        Debug.Log("Nationality: " + CountryId);

        Debug.Log("LastLoginDate: " + Guildmaster.LastLoginDate);


        Debug.Log("*************MEMBERS****************");
        foreach (GuildmemberInfo member in Members) {
            Debug.Log("Id: " + member.PlayerID);
            Debug.Log("Name: " + member.PlayerName);
            Debug.Log("IsOnline: " + member.IsOnline);
            Debug.Log("Promotion: " + member.Promotion);
            Debug.Log("BelongToGuild: " + member.Guild.GuildID);
            Debug.Log("-------------------------------");
        }

        Debug.Log("************************************");
    }
}
