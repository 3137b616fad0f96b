/*
 * Resolves a goodie timer id to its asset by scanning the inspector-filled list, returning the
 * first match.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoodieTimersManager : MonoBehaviour
{
    public GoodieTimerScriptable DefaultGoodieTimer;

    public List<GoodieTimerScriptable> GoodieTimersList = new List<GoodieTimerScriptable>();

    public GoodieTimerScriptable GetGoodieTimer(LegendaryGlobals.GOODIE_TIMER_ID goodieTimerId)
    {
        foreach (GoodieTimerScriptable current in GoodieTimersList)
        {
            if (current.GoodieTimerId == goodieTimerId)
                return current;
        }
        // An id with no entry in the list yields the default timer asset.
        return DefaultGoodieTimer;
    }
}
