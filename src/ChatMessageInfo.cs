/*
 * Wraps one chat message and, for system messages starting with "#XXX", turns the
 * semicolon-separated payload into localized text at construction. The raw text stays in
 * OriginalMessage, so IsSpecialMessage keeps working after Body is replaced. GuildMember looks up
 * the sender in the current player's guild, and the time-since text comes from Utils.
 */
#region

using System;
using UnityEngine;

#endregion

public class ChatMessageInfo
{
    private string OriginalMessage;
    public string Body;
    public string PlayerName;
    public string PlayerId;
    public DateTime Timestamp;

    public ChatMessageInfo(string _body, string _playerName, string _playerId, DateTime _timestamp)
    {
        // OriginalMessage must be set before IsSpecialMessage is read below, because that property
        // checks it; a null body throws there.
        OriginalMessage = _body;
        Body = _body;
        PlayerName = _playerName;
        Timestamp = _timestamp;
        PlayerId = _playerId;

        if (IsSpecialMessage)
        {
            //special message of promotion
            //format:         #XXX_PROMOTE;PROMOTION/DEMOTION;PLAYER_NAME;OLD_PROMOTION;NEW_PROMOTION
            //other formats:
            //player joined:  #XXX_JOIN;PLAYER_NAME
            //player left:    #XXX_LEAVE;PLAYER_NAME
            //player kicked:  #XXX_KICK;PLAYER_NAME

            string[] messageParts = Body.Split(new char[] {';'});

            if (OriginalMessage.StartsWith("#XXX_PROMOTE"))
            {
                // Needs exactly five parts: "#XXX_PROMOTE;DEMOTION;PLAYER;A;B" splits into five
                // and yields the demoted text, while any other count gives the fallback text.
                if (messageParts.Length == 5)
                {
                    // Any value other than exactly "PROMOTION" counts as a demotion.
                    bool isPromotion = messageParts[1] == "PROMOTION";
                    string playerName = messageParts[2];

                    string oldPromotion = messageParts[3];
                    string newPromotion = messageParts[4];

                    if (isPromotion)
                    {
                        // The old and new promotion codes are each localized on their own before
                        // being put into the template.
                        Body = Utils.GetLocalizedText("Term", "PlayerPromoted", playerName, Utils.GetLocalizedText("GuildPromotion", oldPromotion), Utils.GetLocalizedText("GuildPromotion", newPromotion));
                    }
                    else
                    {
                        Body = Utils.GetLocalizedText("Term", "PlayerDemoted", playerName, Utils.GetLocalizedText("GuildPromotion", oldPromotion), Utils.GetLocalizedText("GuildPromotion", newPromotion));
                    }
                }
                else
                {
                    Body = "Unsupported Message!";
                }
            }
            else if (OriginalMessage.StartsWith("#XXX_LEAVE"))
            {
                // Join, leave and kick need exactly two parts, the marker and the name; a name
                // that contains ';' adds parts and falls to the fallback.
                if (messageParts.Length == 2)
                {
                    string playerName = messageParts[1];

                    Body = Utils.GetLocalizedText("Term", "PlayerLeft", playerName);
                }
                else
                {
                    Body = "Unsupported Message!";
                }
            }
            else if (OriginalMessage.StartsWith("#XXX_JOIN"))
            {
                if (messageParts.Length == 2)
                {
                    string playerName = messageParts[1];

                    Body = Utils.GetLocalizedText("Term", "PlayerJoined", playerName);
                }
                else
                {
                    Body = "Unsupported Message!";
                }
            }
            else if (OriginalMessage.StartsWith("#XXX_KICK"))
            {
                if (messageParts.Length == 2)
                {
                    string playerName = messageParts[1];

                    Body = Utils.GetLocalizedText("Term", "PlayerKicked", playerName);
                }
                else
                {
                    Body = "Unsupported Message!";
                }
            }
            else
            {
                // A "#XXX" prefix with no known marker gets the fallback text, not the raw
                // payload.
                Body = "Unsupported Message!";
            }
        }
    }

    public GuildmemberInfo GuildMember
    {
        get
        {
            // Null when the local player has no guild, or when the sender isn't one of its
            // members.
            if (GameInfoManager.instance.PlayerInfo.IsInGuild)
            {
                return GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(PlayerId);
            }

            return null;
        }
    }

    public string TimeSinceWritten()
    {
        return Utils.GetTimePassedSinceTimestamp(Timestamp);
    }

    public bool IsSpecialMessage
    {
        get
        {
            return OriginalMessage.StartsWith("#XXX");
        }
    }
}
