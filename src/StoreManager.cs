/*
 * Resolves a store id to its configured StoreScriptable by scanning Stores in order; the first
 * match wins and unknown ids return DefaultStore.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour 
{
    public StoreScriptable DefaultStore;

    public List<StoreScriptable> Stores = new List<StoreScriptable>();

    public StoreScriptable GetStore(LegendaryGlobals.STORE_ID _storeId)
    {
        foreach(StoreScriptable current in Stores)
        {
            if (current.StoreId == _storeId)
                return current;
        }
        return DefaultStore;
    }

}
