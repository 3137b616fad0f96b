using UnityEngine;

namespace LegendaryGlobals
{
	// Unique IDs of all the promo deals in the game. Always Add NEW PROMO DEALS AT THE END!
	public enum PROMO_DEAL
	{
		/// <summary>
		/// No NONE member; the default is PROMO_DEAL_GEMS_90. Event number does not follow from the
		/// value: EVENT_16 is 5, EVENT_21 is 12.
		/// </summary>
		PROMO_DEAL_GEMS_90 = 0,
		PROMO_DEAL_GUILD = 1,
		PROMO_DEAL_EVENT_10 = 2,
		PROMO_DEAL_NEW_YEAR = 3,
		PROMO_DEAL_CHOOSE_CLASS = 4,
		PROMO_DEAL_EVENT_16 = 5,
		PROMO_DEAL_EVENT_17 = 6,
		PROMO_DEAL_EVENT_18 = 7,
		PROMO_DEAL_EVENT_19 = 8,
		PROMO_DEAL_EVENT_20 = 9,
		PROMO_DEAL_DAILY_GEMS = 10,
		PROMO_DEAL_EVENT_RESULTS_HIGHLIGHT = 11,
		PROMO_DEAL_EVENT_21 = 12,
		PROMO_DEAL_EVENT_22 = 13,
		PROMO_DEAL_EVENT_23 = 14,
		PROMO_DEAL_EVENT_24 = 15,
		PROMO_DEAL_EVENT_25 = 16,
		PROMO_DEAL_EVENT_26 = 17,
		PROMO_DEAL_EVENT_27 = 18,
		PROMO_DEAL_EVENT_28 = 19,
		PROMO_DEAL_GAME_RELEASE = 20
	}
}
