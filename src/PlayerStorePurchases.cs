/*
 * Keeps the list of store purchases the player has made, each one identified by a store item UID
 * whose definition is looked up on demand. Clearing removes only the purchases flagged as
 * resettable and keeps the rest.
 */
using System.Collections.Generic;

public class PlayerStorePurchases
{
    public List<StorePurchase> StorePurchasesList = new List<StorePurchase>();

    public void ClearAllPurchases()
    {
        // Walks backwards so that removing an entry never shifts the indices still to be visited.
        for(int i = StorePurchasesList.Count - 1; i>-1; i--)
        {
            if(StorePurchasesList[i].IsResetable == true)
            {
                StorePurchasesList.Remove(StorePurchasesList[i]);
            }
        }
    }

    public class StorePurchase
    {
        public string StoreItemUID;

        public bool IsResetable = false;

        public StorePurchase(string _storeItemUID)
        {
            this.StoreItemUID = _storeItemUID;
        }

        /// <summary>
        /// Looks the definition up through GameInfoManager on every call rather than caching it.
        /// </summary>
        public StoreItemsDefinitions.StoreItemDefinition Definition()
        {
            return GameInfoManager.instance.StoreItemsDefinitions.GetStoreItemDefinition(StoreItemUID);
        }
    }
}
