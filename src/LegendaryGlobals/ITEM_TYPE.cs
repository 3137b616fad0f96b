/*
 * Declares item kinds and virtual-currency kinds as integer enums.
 */
using UnityEngine;

namespace LegendaryGlobals
{
	public enum ITEM_TYPE
	{
		NONE = -1,
		VC,
		ITEM,
		CARD,
		CARD_CHANCE,
		POINTS,
		PORTRAIT,
		DUMMY

	}


	/// <summary>
	/// No member is 0, so default(VC_TYPE) matches no currency.
	/// </summary>
	public enum VC_TYPE
	{
		GEMS = 1,
		GOLD = 2,
		ENERGY = 3,
		EVENT_COINS = 4,
		EVENT_WORLD_KEYS = 5,
		EVENT_GUILD_KEYS = 6,
		EVOLVE_COINS = 7,
		VIP_POINTS = 8,
		HONOR_COINS = 9,
		MANA = 10,
		DUNGEON_KEYS = 11,
		DUNGEON_COINS = 12
	}

}
