/*
 * Setup rebuilds two lists from a GuildTreasury: item entries, whose clicks open an item
 * description, and history rows. At most one description exists at a time, and hiding the panel
 * destroys it.
 */
using UnityEngine;

/// <summary>
/// Shows the guild treasury's items and the history of what was handed out. An item opens its
/// description, from which it can be sent to guild members.
/// </summary>
public class GuildTreasuryPanel : MenuPanel
{
    public GameObject ItemsList_GO;
    public GameObject ItemEntry_Prefab;
    public GameObject HistoryList_GO;
    public GameObject HistoryEntry_Prefab;
    public GameObject ItemDescription_Prefab;
    public GameObject ItemDescriptionPlace_GO;

    GameObject ItemDescription_GO;

    public void Setup(GuildTreasury guildTreasury)
    {
        // Clearing first lets Setup run again without leaving rows from an earlier call.
        Utils.DestroyAllChildren(ItemsList_GO.transform);
        foreach (GameItems.GameItem item in guildTreasury.TreasuryItems.Items)
        {
            // Empty slots (NONE) and stacks with a count of zero or less get no entry.
            if (item.ItemId == LegendaryGlobals.ITEM_ID.NONE || item.Count <= 0)
                continue;
            ItemEntryUI entry = Utils.CreateGameObject<ItemEntryUI>(ItemEntry_Prefab, ItemsList_GO.transform);
            entry.ItemInfo = item;
            entry.OnClicked += ShowItemDescription;
        }

        Utils.DestroyAllChildren(HistoryList_GO.transform);
        foreach (GuildTreasury.GuildTreasuryHistoryEntry historyEntry in guildTreasury.TreasuryHistoryEntries)
        {
            Utils.CreateGameObject<GuildTreasuryHistoryEntryUI>(HistoryEntry_Prefab, HistoryList_GO.transform).HistoryEntry = historyEntry;
        }
    }

    public void ShowItemDescription(GameItems.GameItem itemToShow)
    {
        // Clicking a second item replaces the first one's description rather than stacking another
        // on top.
        if (ItemDescription_GO != null)
            Destroy(ItemDescription_GO);
        ItemDescriptionUI itemDescriptionUI = Utils.CreateGameObject<ItemDescriptionUI>(ItemDescription_Prefab, ItemDescriptionPlace_GO.transform);
        itemDescriptionUI.Setup(itemToShow, SendItemsPanel.SEND_TYPE.GUILD_TREASURY);
        ItemDescription_GO = itemDescriptionUI.gameObject;
    }

    public override void HidePanel()
    {
        // The description is destroyed before the canvas is hidden, so the panel reopens without
        // one.
        if (ItemDescription_GO != null)
            Destroy(ItemDescription_GO);
        base.HidePanel();
    }
}
