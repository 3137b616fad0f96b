/*
 * Models a counted inventory of game items and grants item contents to the player. GameItem holds
 * one id, count and rarity, looks up its definition lazily from GameInfoManager, and reads the
 * player's owned amount either from the currency balances (VC items) or from the player's own
 * GameItems list. GameItems is a list of these entries with lookup, merge, add and remove helpers;
 * AddItem merges by id alone, while AddItems and MargeDuplicates merge by id and rarity. Granting
 * starts in GameItems.GiveContent, which merges duplicates, calls each entry's GiveContent with
 * cards suppressed, shows one reward popup and refreshes player data once if any card was
 * included.
 */
using System.Collections.Generic;
using UnityEngine;
using LegendaryGlobals;
using CodeStage.AntiCheat.ObscuredTypes;
using static ItemDefinitions;
using GameSparks;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using UnityEngine.Advertisements;

public class GameItems
{
    /// <summary>
    /// One stack of an item id with a count and rarity; the same class serves as a player inventory
    /// entry, a craft material requirement and a reward content entry.
    /// </summary>
    public class GameItem
    {
        /// <summary>
        /// Raised on every Count assignment, including the += and -= updates made by GameItems; the
        /// constructor's assignment runs before any subscriber can attach.
        /// </summary>
        public System.Action OnCountChanged;
        public ITEM_ID ItemId;
        /// <summary>
        /// Backing field for Count; ObscuredInt is the anti-cheat library's masked int and converts
        /// implicitly to and from int.
        /// </summary>
        private ObscuredInt count;
        public ObscuredInt Rarity;

        /// <summary>
        /// Cache filled on the first read of ItemDefinition.
        /// </summary>
        private ItemDefinition definition;

        public GameItem(string _itemId, int _count, int? _rarity = null)
        {
            // Enum.Parse throws for a name that is not an ITEM_ID member, so callers must pass
            // exact enum names; GiveContent and GetItem build them with ItemId.ToString().
            ItemId = (ITEM_ID)System.Enum.Parse(typeof(ITEM_ID), _itemId);
            Count = _count;
            // A missing rarity becomes 0, which AddItems and MargeDuplicates treat as its own
            // rarity when matching entries.
            if (_rarity != null)
            {
                Rarity = (int)_rarity;
            }
            else
            {
                Rarity = 0;
            }
        }
        /// <summary>
        /// Every assignment fires OnCountChanged, even when the value is unchanged.
        /// </summary>
        public ObscuredInt Count {
            get{return count;}
            set{
                count = value;
                if(OnCountChanged != null)
                {
                    OnCountChanged();
                }
            }
           }
        public ItemDefinition ItemDefinition
        {
            get
            {
                // The lookup repeats until a non-null definition is cached, so a null result is
                // looked up again on the next read.
                if (definition == null)
                {
                    definition = GameInfoManager.instance.ItemDefinitions.GetItemDefinition(ItemId);
                    return definition;
                }

                return definition;
            }
        }



        /// <summary>
        /// Returns how much the player holds: a currency balance cast to int for VC items, the
        /// player inventory count for ITEM and PORTRAIT items, 0 with a warning for an unmapped VC
        /// id or a missing entry, and -1 for any other item type such as CARD.
        /// </summary>
        public int GetPlayerOwnedAmount()
        {


            // Each VC ITEM_ID maps to the VC_TYPE of the same name; adding a new currency needs a
            // branch here and in GiveContent.
            if (ItemDefinition.ItemType == ITEM_TYPE.VC)
            {
                if (ItemId == ITEM_ID.GOLD)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.GOLD);
                }
                else if (ItemId == ITEM_ID.GEMS)
                {

                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.GEMS);
                }
                else if (ItemId == ITEM_ID.ENERGY)
                {

                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.ENERGY);
                }
                else if (ItemId == ITEM_ID.EVENT_COINS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.EVENT_COINS);
                }
                else if (ItemId == ITEM_ID.EVENT_WORLD_KEYS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.EVENT_WORLD_KEYS);
                }
                else if (ItemId == ITEM_ID.EVENT_GUILD_KEYS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.EVENT_GUILD_KEYS);
                }
                else if (ItemId == ITEM_ID.EVOLVE_COINS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.EVOLVE_COINS);
                }
                else if (ItemId == ITEM_ID.VIP_POINTS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.VIP_POINTS);
                }
                else if (ItemId == ITEM_ID.HONOR_COINS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.HONOR_COINS);
                }
                else if (ItemId == ITEM_ID.MANA)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.MANA);
                }
                else if (ItemId == ITEM_ID.DUNGEON_KEYS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.DUNGEON_KEYS);
                }
                else if (ItemId == ITEM_ID.DUNGEON_COINS)
                {
                    return (int)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.DUNGEON_COINS);
                }

                else
                {
                    Debug.LogWarning("VC not defined!");
                    return 0;
                }

            }
            else if (ItemDefinition.ItemType == ITEM_TYPE.ITEM || ItemDefinition.ItemType == ITEM_TYPE.PORTRAIT)
            {
                // GetItem runs with its default createDummyEntryIfItemNofFound = true, so a
                // missing id is added to the player's list with count 0 and returned, and the
                // lookup happens twice.
                if (GameInfoManager.instance.PlayerItems.GetItem(ItemId) != null)
                {
                    return (int)GameInfoManager.instance.PlayerItems.GetItem(ItemId).Count;
                }
                else
                {
                    Debug.LogWarning("item not found!");
                    return 0;
                }
            }

            return -1;
        }

        /// <summary>
        /// True only if every craft material's required Count is at most the player's owned amount
        /// and gold covers CraftPrice. The gold test sits inside the loop, so a recipe with no
        /// materials returns true without checking gold. Example: a material needs 3 and the player
        /// owns 2, so the result is false even with enough gold.
        /// </summary>
        public bool HasEnoughToCraft()
        {
            bool hasEnough = true;

            foreach (GameItem item in ItemDefinition.CraftMaterials.Items)
            {
                Debug.Log(item.ItemDefinition.ItemId.ToString() + ": " + item.Count + " / " + item.GetPlayerOwnedAmount());
                if (item.Count > item.GetPlayerOwnedAmount() || GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_TYPE.GOLD) < ItemDefinition.CraftPrice)
                {
                    hasEnough = false;
                }
            }

            return hasEnough;
        }

        /// <summary>
        /// Grants this item to the player. count is 1 per call, or the whole Count when consumeAll
        /// is set; a GOLD entry with Count 50 adds 50 gold with consumeAll and 1 gold without it.
        /// ignoreCards skips the data refresh for CARD items, and showUI opens a reward popup for
        /// this item alone.
        /// </summary>
        public void GiveContent(bool consumeAll, bool consumeContent, bool ignoreCards = false, bool showUI = false)
        {
            int count = 1;

            if (consumeAll) { count = Count; }

            switch (ItemDefinition.ItemType)
            {

                case ITEM_TYPE.VC:

                    // A VC id without a branch here falls through and grants nothing, with no
                    // warning.
                    if (ItemDefinition.ItemId == ITEM_ID.GEMS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.GEMS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.GOLD)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.GOLD, count);
                    }

                    else if (ItemDefinition.ItemId == ITEM_ID.ENERGY)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.ENERGY, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.EVENT_COINS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.EVENT_COINS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.EVENT_WORLD_KEYS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.EVENT_WORLD_KEYS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.EVENT_GUILD_KEYS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.EVENT_GUILD_KEYS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.EVOLVE_COINS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.EVOLVE_COINS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.VIP_POINTS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.VIP_POINTS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.HONOR_COINS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.HONOR_COINS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.MANA)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.MANA, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.DUNGEON_KEYS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.DUNGEON_KEYS, count);
                    }
                    else if (ItemDefinition.ItemId == ITEM_ID.DUNGEON_COINS)
                    {
                        GameInfoManager.instance.PlayerCurrecy.AddVC(VC_TYPE.DUNGEON_COINS, count);
                    }

                    break;
                case ITEM_TYPE.PORTRAIT:
                    // Portraits are always added with count 1 and rarity 0, whatever count and
                    // Rarity hold.
                    GameInfoManager.instance.PlayerItems.AddItem(new GameItem(ItemId.ToString(), 1));
                    break;

                case ITEM_TYPE.ITEM:
                    // The token is not added to the inventory; it clears the hero class and opens
                    // the profile editor's class-change flow, and count is not used.
                    if (ItemId == ITEM_ID.CLASS_CHANGE_TOKEN)
                    {
                        GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass = HERO_CLASS.NONE;
                        ImmortalUIManager.instance.PlayerProfilePanel.OnPlayerProfileModified();
                        ImmortalUIManager.instance.PlayerProfilePanel.SetAndShowPanel(GameInfoManager.instance.PlayerInfo,ImmortalUIManager.instance.LastPanel);
                        ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileClicked();
                        ImmortalUIManager.instance.PlayerProfilePanel.EditPlayerProfileWindow_Temp.ChangeHeroClassClicked();

                    }
                    else
                    {
                        // With consumeContent the item is opened count times. Each opening grants
                        // the definition's full content with consumeAll true and consumeContent
                        // false, so nested containers are added as items rather than opened, and
                        // no popup appears per opening. Example: 3 chests whose content is 100
                        // gold give 300 gold.
                        if (consumeContent && ItemDefinition.Content.Items.Count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                ItemDefinition.Content.GiveContent(true, false,false, true);
                            }
                        }
                        else
                        {
                            // Added as a new instance that carries Rarity; PlayerItems.AddItem
                            // merges by id only, so an existing entry of another rarity absorbs
                            // the count.
                            GameInfoManager.instance.PlayerItems.AddItem(new GameItem(ItemId.ToString(), count, Rarity));
                        }
                    }
                    break;

                case ITEM_TYPE.CARD:

                    // Cards cannot be added locally, so the whole player state is fetched again
                    // through GetAllInfoFromGS; GameItems.GiveContent passes ignoreCards and
                    // refreshes once after all its entries.
                    if (!ignoreCards)
                    {
                        Debug.LogWarning("CANNOT ADDD CARD TO PLAYER! NOT SUPPORTED! You will have to fetch new card data from server :((");
                        GameInfoManager.instance.PlayerInfo.GetAllInfoFromGS();
                    }

                    break;

                case ITEM_TYPE.POINTS:

                    break;
                default:

                    break;
            }

            if (showUI)
            {
                // A temporary container lets the shared reward spawner show a single item; AddItem
                // on an empty list stores this very instance.
                GameItems giTemp = new GameItems();
                giTemp.AddItem(this);
                Debug.Log("rarkaX: " + giTemp.Items[0].Rarity);
                Debug.Log("rarka: " + Rarity);
                AssetManager.instance.SpawnTreasureRewardsGained(ImmortalUIManager.instance.FrontContentParent.transform,giTemp);
            }
        }

    }

    /// <summary>
    /// Entries in order of addition. GetItem and AddItem use the first entry with a matching id,
    /// and MargeDuplicates replaces this list with a new one, so references held to the old list go
    /// stale.
    /// </summary>
    public List<GameItem> Items = new List<GameItem>();

    public GameItems()
    {

    }

    /// <summary>
    /// Linear search by id that ignores rarity. When nothing matches and the flag is true, a
    /// count-0 entry is appended and returned, so the caller gets a non-null result but the list
    /// grows; with false, null is returned and the list is unchanged.
    /// </summary>
    public GameItem GetItem(ITEM_ID itemId, bool createDummyEntryIfItemNofFound = true)
    {
        foreach (GameItem i in Items)
        {
            if (i.ItemId == itemId)
            {
                return i;
            }
        }

        GameItem gi = null;
        if (createDummyEntryIfItemNofFound)
        {
            gi = new GameItem(itemId.ToString(), 0);
            Items.Add(gi);
        }
        return gi;
    }

    /// <summary>
    /// Parses the name, throwing for unknown names, and always creates a missing entry.
    /// </summary>
    public GameItem GetItem(string itemId)
    {
        return GetItem((ITEM_ID)System.Enum.Parse(typeof(ITEM_ID), itemId));
    }

    /// <summary>
    /// Entries left at count 0 by RemoveItem, SetItemCountToZero or GetItem's dummy creation do not
    /// count as held.
    /// </summary>
    public bool HasItem(ITEM_ID itemId)
    {
        foreach (GameItem i in Items)
        {
            if (i.ItemId == itemId && i.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Merges by id only: the count goes to the first entry with that id, whatever its rarity.
    /// Otherwise the given instance itself is stored, so later changes to the list entry also
    /// change the caller's object.
    /// </summary>
    public void AddItem(GameItem _item)
    {
        GameItem gi = GetItem(_item.ItemId,false);

        if (gi != null)
        {
            gi.Count += _item.Count;
        }
        else
        {
            Items.Add(_item);
        }
    }

    /// <summary>
    /// Each incoming item is merged into an existing entry with the same id and rarity. Unmatched
    /// items are collected and appended after the loop, so two unmatched incoming items with the
    /// same id and rarity become two separate entries. Example: with an empty list, adding X×2 and
    /// X×3 of rarity 0 gives two X entries, which MargeDuplicates would later combine into X×5.
    /// </summary>
    public void AddItems(List<GameItem> _itemsToAdd)
    {

        bool foundItem = false;

        List<GameItem> genuinlyNewItems = new List<GameItem>(); //ITEMS TO ADD THAT ARENT EXISTING ALREADY

        foreach (GameItem i in _itemsToAdd)
        {
            foundItem = false;
            foreach (GameItem pi in Items)
            {
                if (pi.ItemId == i.ItemId && pi.Rarity == i.Rarity)
                {
                    pi.Count += i.Count; //ADD COUNT OF POTNETIAL NEW ITEM TO EXISTING ONE
                    foundItem = true;
                    break;
                }
            }
            if (foundItem == false)
            {
                genuinlyNewItems.Add(i);
            }
        }


        Items.AddRange(genuinlyNewItems);
    }

    /// <summary>
    /// The entry stays in the list with count 0.
    /// </summary>
    public void SetItemCountToZero(ITEM_ID _itemId)
    {
        GameItem gi = GetItem(_itemId, false);
        if (gi != null)
        {
            gi.Count = 0;
        }
    }

    /// <summary>
    /// Removes only when the entry holds at least _count; otherwise nothing changes and a warning
    /// is logged, so there is no partial removal. Example: holding 2 and removing 3 leaves 2. An
    /// entry that drops to 0 stays in the list.
    /// </summary>
    public void RemoveItem(ITEM_ID _itemId, int _count)
    {
        GameItem gi = GetItem(_itemId, false);

        if (gi != null)
        {
            if (gi.Count >= _count)
            {
                gi.Count -= _count;
            }
            else
            {
                Debug.LogWarning("NOT ENOUGHT ITEMS IN INVENTORY! " + _itemId.ToString() + " : " + _count.ToString());
            }
        }
        else
        {
            Debug.LogWarning("NO ITEM FOUND IN INVENTORY! " + _itemId.ToString());
        }
    }

    /// <summary>
    /// Folds entries with equal id and rarity into their first occurrence, changing that instance's
    /// Count (which fires its OnCountChanged), and replaces Items with the deduplicated list in
    /// original order. Example: [A r0 ×2, B ×1, A r0 ×3] becomes [A r0 ×5, B ×1]; an A of rarity 1
    /// would stay separate.
    /// </summary>
    public void MargeDuplicates()
    {
        List<GameItem> genuinlyNewItems = new List<GameItem>(); //ITEMS THAT AREN*T DUPLICATES

        bool foundItem;

        foreach (GameItem i in Items)
        {
            foundItem = false;
            foreach (GameItem pi in genuinlyNewItems)
            {
                if (pi.ItemId == i.ItemId && pi.Rarity == i.Rarity)
                {
                    pi.Count += i.Count;
                    foundItem = true;
                    break;
                }
            }
            if (foundItem == false)
            {
                genuinlyNewItems.Add(i);
            }
        }


        Items = genuinlyNewItems;

    }

    /// <summary>
    /// Grants every entry, merging duplicates first by default, which rewrites this container in
    /// place. Entries are granted with ignoreCards true and no per-item popup. When _showUI is set,
    /// one popup shows the whole container, and a single GetAllInfoFromGS refresh runs afterwards
    /// if any entry is a CARD or CARD_CHANCE.
    /// </summary>
    public void GiveContent(bool _consumeAll, bool _consumeContent, bool _showUI, bool unionDuplicates = true)
    {

        bool containsCardReward = false;

        Debug.Log("Davam content container:pocet itemu v containeru "+ Items.Count);

        if (unionDuplicates)
        {
            MargeDuplicates();
        }

        foreach(GameItem gi in Items)
        {
            Debug.Log("Item.ItemId: " + gi.ItemId);
            Debug.Log("Item.Count: " + gi.Count);
            Debug.Log("_consumeContent: " + _consumeContent);
            Debug.Log("_consumeAll: " + _consumeAll);

            gi.GiveContent(_consumeAll,_consumeContent, true, false);


            if (gi.ItemDefinition.ItemType == ITEM_TYPE.CARD || gi.ItemDefinition.ItemType == ITEM_TYPE.CARD_CHANCE)
            {
                containsCardReward = true;
            }
        }

        if (_showUI)
        {
            // The popup receives this container after the merge, so it shows the merged counts.
            AssetManager.instance.SpawnTreasureRewardsGained(ImmortalUIManager.instance.FrontContentParent.transform, this);
        }

        Debug.Log("containsCardReward: " +containsCardReward);

        if (containsCardReward == true)
        {
            GameInfoManager.instance.PlayerInfo.GetAllInfoFromGS();
        }
    }
}
