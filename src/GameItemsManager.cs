/*
 * Returns the first item asset in the list whose id matches, so a duplicate id resolves to its
 * first entry, or the default item when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemsManager : MonoBehaviour
{
    public GameItemScriptable DefaultGameItem;

    public List<GameItemScriptable> GameItemsList = new List<GameItemScriptable>();

    public GameItemScriptable GetGameItem(LegendaryGlobals.ITEM_ID itemId)
    {
        foreach (GameItemScriptable current in GameItemsList)
        {
            if (current.ItemId == itemId)
                return current;
        }
        return DefaultGameItem;
    }
}
