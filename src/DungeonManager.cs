/*
 * Looks up the dungeon asset for an id by scanning the list in order, returning the first match
 * or, failing that, the default dungeon.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonManager : MonoBehaviour
{
    public DungeonScriptable DefaultDungeon;

    public List<DungeonScriptable> DungeonsList = new List<DungeonScriptable>();

    public DungeonScriptable GetDungeon(LegendaryGlobals.DUNGEON_ID dungeonId)
    {
        foreach (DungeonScriptable current in DungeonsList)
        {
            if (current.DungeonId == dungeonId)
                return current;
        }
        return DefaultDungeon;
    }
}
