/*
 * Recruitment modes take implicit values: OPEN 0, INVITE_ONLY 1, APPLY_TO_JOIN 2.
 */
using UnityEngine;

namespace LegendaryGlobals
{
	public enum RECRUITMENT_TYPE
	{
		OPEN,
		INVITE_ONLY,
		APPLY_TO_JOIN
	}

}
