/*
 * Renders a treasury history entry as rich text whenever HistoryEntry is assigned, naming the
 * sender, the item and each recipient with a count, plus a relative timestamp.
 */
#region

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class GuildTreasuryHistoryEntryUI : MonoBehaviour
{
    public Text Description_Text;
    public Text Timestamp_Text;

    private GuildTreasury.GuildTreasuryHistoryEntry historyEntry;

    public GuildTreasury.GuildTreasuryHistoryEntry HistoryEntry
    {
        get
        {
            return historyEntry;
        }
        set
        {
            historyEntry = value;
            Setup();
        }
    }

    private void Setup () {
        Description_Text.text = "<color=\"orange\">" + HistoryEntry.SenderName + "</color> sent ";
        Description_Text.text += "<color=\"green\">" + GameInfoManager.instance.ItemDefinitions.GetItemDefinition(HistoryEntry.ItemId).ItemName + "</color> to ";

        // Each recipient appends "Name (Nx), ", so one recipient with count 2 gives "... to Name
        // (2x), " with the comma left at the end; ids not in the player's current guild show as
        // "?".
        foreach (KeyValuePair<string, int> recipient in HistoryEntry.Recipients) {
            GuildmemberInfo member = GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(recipient.Key);

            if (member != null)
                Description_Text.text += GameInfoManager.instance.PlayerInfo.GuildInfo.GetGuildMember(recipient.Key).PlayerName + " (" + recipient.Value.ToString() + "x), ";
            else
                Description_Text.text += "? (" + recipient.Value.ToString() + "x), ";
        }

        Timestamp_Text.text = Utils.GetTimePassedSinceTimestamp(HistoryEntry.Timestamp);
    }
}
