/*
 * Numbers leagues from GOLD as 1 to WOODEN as 4, with NONE as 0.
 */
using UnityEngine;

namespace LegendaryGlobals
{
	public enum LEAGUE
	{
		NONE = 0,
		GOLD = 1,
		SILVER = 2,
		BRONZE = 3,
		WOODEN = 4
	}
}
