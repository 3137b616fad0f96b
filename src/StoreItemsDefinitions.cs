/*
 * Lists store items keyed by a unique id string, each parsed from strings into store, item,
 * item-type and currency enum values. Remaining stock is worked out on demand by counting the
 * player's recorded purchases of that id, so it reflects the purchase list at the time of the
 * call. The outer class finds an item by id or gathers every item belonging to one store.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System;

public class StoreItemsDefinitions
{
    public class StoreItemDefinition
    {
        public string ItemUID;
        public LegendaryGlobals.STORE_ID StoreId;
        public LegendaryGlobals.ITEM_ID ItemId;
        public LegendaryGlobals.ITEM_TYPE ItemType;
        public ObscuredInt Price;
        public ObscuredInt Count;
        public LegendaryGlobals.VC_TYPE PriceCurrecy;
        public ObscuredInt StockSize;
        public bool IsResetable;
        public ObscuredInt Rarity;

        /// <summary>
        /// An unknown name for store, item, item type or currency makes Enum.Parse throw, so the
        /// item is not created.
        /// </summary>
        public StoreItemDefinition(string _itemUID, string _storeID, string _itemId, string _itemType, int _price, int _count, string _priceCurrecy, int _stockSize, int _rarity, bool _isResetable)
        {
            ItemUID = _itemUID;
            StoreId = (LegendaryGlobals.STORE_ID)Enum.Parse(typeof(LegendaryGlobals.STORE_ID), _storeID);
            ItemId = (LegendaryGlobals.ITEM_ID)Enum.Parse(typeof(LegendaryGlobals.ITEM_ID), _itemId);
            ItemType = (LegendaryGlobals.ITEM_TYPE)Enum.Parse(typeof(LegendaryGlobals.ITEM_TYPE), _itemType);
            Price = _price;
            Count = _count;
            PriceCurrecy = (LegendaryGlobals.VC_TYPE)Enum.Parse(typeof(LegendaryGlobals.VC_TYPE), _priceCurrecy);
            StockSize = _stockSize;
            IsResetable = _isResetable;
            Rarity = _rarity;
        }

        /// <summary>
        /// Counts the purchase records whose StoreItemUID equals this ItemUID and subtracts that
        /// from StockSize. For example, stock 5 with 2 purchases gives 3. The result is not
        /// clamped, so stock 5 with 7 purchases gives -2.
        /// </summary>
        public int GetStockLeftCount()
        {
            int purchasedCount = 0;
            foreach (PlayerStorePurchases.StorePurchase purchase in GameInfoManager.instance.PlayerStorePurchases.StorePurchasesList)
            {
                if (purchase.StoreItemUID == ItemUID)
                {
                    purchasedCount += 1;
                }
            }

            return (int)StockSize - purchasedCount;
        }
    }

    public List<StoreItemDefinition> ItemDefinitions = new List<StoreItemDefinition>();

    public StoreItemsDefinitions()
    {

    }

    /// <summary>
    /// Uses plain string equality and returns the first match, or null when the id is absent.
    /// </summary>
    public StoreItemDefinition GetStoreItemDefinition(string storeItemUID)
    {
        foreach (StoreItemDefinition itemDefinition in ItemDefinitions)
        {
            if (itemDefinition.ItemUID == storeItemUID)
            {
                return itemDefinition;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps the stored order and returns an empty list when the store has no items.
    /// </summary>
    public List<StoreItemDefinition> GetStoresItemDefinitionForStore(LegendaryGlobals.STORE_ID storeID)
    {
        List<StoreItemDefinition> storeItemDefinitionsForStore = new List<StoreItemDefinition>();
        foreach (StoreItemDefinition itemDefinition in ItemDefinitions)
        {
            if (itemDefinition.StoreId == storeID)
            {
                storeItemDefinitionsForStore.Add(itemDefinition);
            }
        }
        return storeItemDefinitionsForStore;
    }
}
