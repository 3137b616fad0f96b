using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows, once a second, how long the current event runs or when the upcoming one starts. Once the
/// event has ended it can instead show that the last event is over.
/// </summary>
public class EventTimeLabel : MonoBehaviour
{
    public Text Time_Text;

    public bool ShowLastEventWhenEventHasEndedNotUpcomingOne;

    public void Setup()
    {
        CancelInvoke("Refresh");
        InvokeRepeating("Refresh", 0f, 1f);
    }

    void Refresh()
    {
        EventInfo eventInfo = GameInfoManager.instance.EventInfo;

        if (eventInfo.EventState == EventInfo.EVENT_STATE.EVENT_IN_PROGRESS)
        {
            Time_Text.text = "ENDS IN: " + eventInfo.TimeLeftToEndString();
        }
        else if (ShowLastEventWhenEventHasEndedNotUpcomingOne)
        {
            Time_Text.text = "EVENT ENDED";
        }
        else if (eventInfo.EventTimeLeftToStartTimeSpan().TotalSeconds > 0)
        {
            // The current event has not started yet, so it is the upcoming one.
            Time_Text.text = "STARTS IN: " + eventInfo.TimeLeftToStartString();
        }
        else
        {
            Time_Text.text = "STARTS IN: " + eventInfo.TimeLeftToNexEventStartString();
        }
    }
}
