/*
 * Numbers leaderboard scopes, with NONE as 0, the enum's default value.
 */
using UnityEngine;

namespace LegendaryGlobals
{
	public enum LEADERBOARD_TYPE
	{
		NONE = 0,
		WORLD = 1,
		GUILD = 2,
		GLOBAL = 3


	}
}
