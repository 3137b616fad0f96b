/*
 * Numbers rail element kinds, such as enemy attacks and five coloured tokens, with NONE as -1.
 */
using UnityEngine;

namespace LegendaryGlobals
{
	public enum RAIL_ELEMENT_TYPE
	{
		NONE = -1,
		ENEMY_ATTACK = 0,
		TOKEN_RED = 1,
		TOKEN_BLUE = 2,
		TOKEN_GREEN = 3,
		TOKEN_YELLOW = 4,
		TOKEN_PURPLE = 5,
		BONUS_HEAL = 6,
		EXTRA_DMG = 7,
		ENEMY_ATTACK_ARMORED = 8,
		ENEMY_ATTACK_BOMB = 9,
		BOOST_TOKEN = 10,
		CERBEROS_BITE = 11,
		DEFENCE = 12
	}
}
