/*
 * Gives each reward pack an explicit integer ID, with NONE as -1, and values run without gaps from
 * 0 to 48.
 */
using UnityEngine;
using UnityEngine.UI;


namespace LegendaryGlobals
{
	public enum REWARD_PACK_ID
	{
		NONE = -1,
		BASIC_PACK = 0,
		EVENT_EVOLVE_PACK = 1,
		EVENT_MAIN_PACK = 2,
		STARTER_PACK_RED = 3,
		STARTER_PACK_BLUE = 4,
		STARTER_PACK_GREEN = 5,
		BOOSTER_PACK_1 = 6,
		/// <summary>
		/// From here, numbered event packs come in main and evolve pairs, with main taking the odd
		/// value: 16 gives 7 and 8.
		/// </summary>
		EVENT_MAIN_PACK_16 = 7,
		EVENT_EVOLVE_PACK_16 = 8,
		EVENT_MAIN_PACK_17 = 9,
		EVENT_EVOLVE_PACK_17 = 10,
		EVENT_MAIN_PACK_18 = 11,
		EVENT_EVOLVE_PACK_18 = 12,
		EVENT_MAIN_PACK_19 = 13,
		EVENT_EVOLVE_PACK_19 = 14,
		EVENT_MAIN_PACK_20 = 15,
		EVENT_EVOLVE_PACK_20 = 16,
		PREMIUM_HERO_PACK = 17,
		PREMIUM_HERO_10_PACK = 18,
		HONOR_PACK = 19,
		GUILD_GIFT_PACK = 20,
		PREDATOR_PACK = 21,
		INFERNAL_PACK = 22,
		GOLEM_PACK = 23,
		DROW_PACK = 24,
		FANTOM_PACK = 25,
		LEGENDS_PACK = 26,
		EVENT_MAIN_PACK_21 = 27,
		EVENT_EVOLVE_PACK_21 = 28,
		EVENT_MAIN_PACK_22 = 29,
		EVENT_EVOLVE_PACK_22 = 30,
		EVENT_MAIN_PACK_23 = 31,
		EVENT_EVOLVE_PACK_23 = 32,
		EVENT_MAIN_PACK_24 = 33,
		EVENT_EVOLVE_PACK_24 = 34,
		EVENT_MAIN_PACK_25 = 35,
		EVENT_EVOLVE_PACK_25 = 36,
		EVENT_MAIN_PACK_26 = 37,
		EVENT_EVOLVE_PACK_26 = 38,
		EVENT_MAIN_PACK_27 = 39,
		EVENT_EVOLVE_PACK_27 = 40,
		EVENT_MAIN_PACK_28 = 41,
		EVENT_EVOLVE_PACK_28 = 42,
		/// <summary>
		/// The _B variant of event 25 takes the next free value, 43, rather than sitting beside 35
		/// and 36.
		/// </summary>
		EVENT_MAIN_PACK_25_B = 43,
		/// <summary>
		/// Catalyst packs take 44 to 48, one per colour.
		/// </summary>
		EVENT_CATALYST_PACK_GREEN = 44,
		EVENT_CATALYST_PACK_RED = 45,
		EVENT_CATALYST_PACK_BLUE = 46,
		EVENT_CATALYST_PACK_YELLOW = 47,
		EVENT_CATALYST_PACK_PURPLE = 48
	}

}
