/*
 * Holds a flat summary of a guild: its id, recruitment type, country, owner, member ids and a
 * creation time read from text.
 */
#region

using System;
using System.Collections.Generic;

#endregion

public class BasicGuildInfo
{
    public string GuildID;

    public LegendaryGlobals.RECRUITMENT_TYPE Recruitment_Type;
    public string CountryID;
    public string OwnerID;
    public List<string> MemberIDs;
    public DateTime created;

    public BasicGuildInfo(string _guildID, LegendaryGlobals.RECRUITMENT_TYPE _recruitment_Type, string _nationality, string _ownerID, List<string> _memberIDs, string _created)
    {
        GuildID = _guildID;
        CountryID = _nationality;
        Recruitment_Type = _recruitment_Type;
        OwnerID = _ownerID;
        // Copies the given list, so later changes to the caller's list don't show here; a null
        // list throws.
        MemberIDs = new List<string>(_memberIDs);
        // A date that does not parse, such as an empty string, leaves the default.
        DateTime.TryParse(_created, out created);
    }
}
