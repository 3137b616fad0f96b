/*
 * Numbers stores from EVENT_STORE as 0 upward, including several dungeon stores, with NONE as -1.
 */
using UnityEngine;

namespace LegendaryGlobals
{
	public enum STORE_ID
	{
		NONE = -1,
		EVENT_STORE = 0,
		ENERGY_STORE = 1,
		FIRE_DUNGEON_STORE = 2,
		WATER_DUNGEON_STORE = 3,
		EARTH_DUNGEON_STORE = 4,
		LIGHT_DUNGEON_STORE = 5,
		DARK_DUNGEON_STORE = 6,
		ESSENCE_DUNGEON_STORE = 7,
		WAILING_CAVERNS_STORE = 8,
		TREASURE_GOBLIN_DUNGEON_STORE = 9
	}
}
