/*
 * Keeps the times, names, numbers and affinities of the current, previous and next event, plus the
 * player's league and division, and compares them with the server's soft time to work out an event
 * state. SetEventInfo fills every field from millisecond timestamps and enum names, resets the
 * promo deal list, records the current state and starts polling CheckForEventChange once a second.
 * When the polled state differs from the recorded one, EventChanged nearly freezes game time and
 * asks the application to quit, and then OnEventEnded subscribers are invoked. The leaderboard
 * short-code properties build lookup keys from the event number, league, division and guild id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class EventInfo : MonoBehaviour {
    public DateTime EndTime;

    public DateTime StartTime;

    [HideInInspector]
    public int EventNumber;

    [HideInInspector]
    public string EventName;

    [HideInInspector]
    public LegendaryGlobals.AFFINITY EventAffinity;

    public List<LegendaryGlobals.PROMO_DEAL> EventPromoDeals;

    public DateTime EndTime_NextEvent;

    public DateTime StartTime_NextEvent;

    [HideInInspector]
    public int EventNumber_NextEvent;

    [HideInInspector]
    public string EventName_NextEvent;

    [HideInInspector]
    public LegendaryGlobals.AFFINITY EventAffinity_NextEvent;

    public DateTime EndTime_LastEvent;

    public DateTime StartTime_LastEvent;

    [HideInInspector]
    public int EventNumber_LastEvent;

    [HideInInspector]
    public string EventName_LastEvent;

    [HideInInspector]
    public LegendaryGlobals.AFFINITY EventAffinity_LastEvent;

    [HideInInspector]
    public string EndTimeRawInLongFormat;

    [HideInInspector]
    public ObscuredInt Division;

    [HideInInspector]
    public ObscuredInt DivisionLast;

    [HideInInspector]
    public LegendaryGlobals.LEAGUE League;

    [HideInInspector]
    public LegendaryGlobals.LEAGUE LeagueLast;

    /// <summary>
    /// State snapshot taken at the end of SetEventInfo and compared with EventState on every poll;
    /// nothing in this class updates it afterwards.
    /// </summary>
    private EVENT_STATE CurrentEventState;

    public Action OnEventEnded;

    public Action OnEventStarted;

    private bool EventEndedAlreadyCalled;

    private bool EventStartedAlreadyCalled;

    /// <summary>
    /// Worked out from the soft server time on each read, in this order: in progress if started and
    /// not ended; waiting if neither has happened, or if the next event's start has passed, even
    /// when this event has ended; over if both have passed; otherwise NONE, e.g. when EndTime
    /// precedes StartTime and the current time lies between them. The comparisons are strict, so at
    /// exactly StartTime the event has not started.
    /// </summary>
    public EVENT_STATE EventState
    {
        get
        {
            if (HasEventStarted() && !HasEventEnded())
            {
                return EVENT_STATE.EVENT_IN_PROGRESS;
            }
            else if (!HasEventStarted() && !HasEventEnded() || HasNextEventStarted())
            {
                return EVENT_STATE.WAITING_FOR_EVENT_TO_START;
            }
            else if (HasEventStarted() && HasEventEnded())
            {
                return EVENT_STATE.EVENT_IS_OVER;
            }

            return EVENT_STATE.NONE;
        }

    }

    /// <summary>
    /// Enum.Parse matches the exact member name (case-sensitive) and throws ArgumentException for
    /// unknown ids. SetEventInfo must run first, since it creates the list and also discards deals
    /// added before it.
    /// </summary>
    public void AddPromoDeal(string promoDealId)
    {
        EventPromoDeals.Add((LegendaryGlobals.PROMO_DEAL) Enum.Parse(typeof(LegendaryGlobals.PROMO_DEAL), promoDealId));
    }

    /// <summary>
    /// Timestamps are milliseconds, converted to UTC DateTime by Utils. League and affinity strings
    /// must be enum member names, or Enum.Parse throws and leaves earlier fields such as Division
    /// already assigned. This call also takes the state snapshot and starts the one-second poll, so
    /// change detection begins here.
    /// </summary>
    public void SetEventInfo(long _startTime, long _endTime, string _eventName, int _eventNumber, string _eventAffinity, int _division, string _league,
        long _startTimeLast, long _endTimeLast, string _eventNameLast, int _eventNumberLast, string _eventAffinityLast, int _divisionLast, string _leagueLast,
        long _startTimeNext, long _endTimeNext, string _eventNameNext, string _eventAffinityNext, int _eventNumberNext)
    {
        EventPromoDeals = new List<LegendaryGlobals.PROMO_DEAL>();

        Division = _division;
        League = (LegendaryGlobals.LEAGUE) Enum.Parse(typeof(LegendaryGlobals.LEAGUE), _league);

        DivisionLast = _divisionLast;
        LeagueLast = (LegendaryGlobals.LEAGUE) Enum.Parse(typeof(LegendaryGlobals.LEAGUE), _leagueLast);

        EventAffinity = (LegendaryGlobals.AFFINITY) Enum.Parse(typeof(LegendaryGlobals.AFFINITY), _eventAffinity);

        // Keeps the unconverted millisecond value as decimal text, e.g. 12345 becomes "12345".
        EndTimeRawInLongFormat = _endTime.ToString();
        EndTime = Utils.GetUTCDateTimeFromMiliseconds(_endTime);
        StartTime = Utils.GetUTCDateTimeFromMiliseconds(_startTime);
        EventNumber = _eventNumber;
        EventName = _eventName;

        EndTime_LastEvent = Utils.GetUTCDateTimeFromMiliseconds(_endTimeLast);
        StartTime_LastEvent = Utils.GetUTCDateTimeFromMiliseconds(_startTimeLast);
        EventNumber_LastEvent = _eventNumberLast;
        EventName_LastEvent = _eventNameLast;
        EventAffinity_LastEvent = (LegendaryGlobals.AFFINITY) Enum.Parse(typeof(LegendaryGlobals.AFFINITY),
            _eventAffinityLast);

        EndTime_NextEvent = Utils.GetUTCDateTimeFromMiliseconds(_endTimeNext);
        StartTime_NextEvent = Utils.GetUTCDateTimeFromMiliseconds(_startTimeNext);
        EventNumber_NextEvent = _eventNumberNext;
        EventName_NextEvent = _eventNameNext;
        EventAffinity_NextEvent = (LegendaryGlobals.AFFINITY) Enum.Parse(typeof(LegendaryGlobals.AFFINITY),
            _eventAffinityNext);

        // Taken after all times are set, because EventState reads them.
        CurrentEventState = EventState;
        // Polls immediately (0 s delay) and then every second; OnDisable cancels it, and only
        // another SetEventInfo call starts it again.
        InvokeRepeating("CheckForEventChange", 0f, 1f);
    }

    public ObscuredString PlayerDivisionLeaderboardShortCode
    {
        // e.g. Division 3 and EventNumber 12 give "<League
        // name>_LEAGUE_LEADERBOARDS.DIVISION.3.EVENT_NUMBER.12", with League written as its enum
        // member name.
        get { return League + "_LEAGUE_LEADERBOARDS.DIVISION." + Division.ToString() + ".EVENT_NUMBER." + EventNumber.ToString(); }
    }

    public ObscuredString AllPlayerLeaderboardShortCode
    {
        get { return "ALL_LEAGUE_LEADERBOARDS.EVENT_NUMBER." + EventNumber.ToString(); }
    }

    public ObscuredString GuildLeaderboardShortCode
    {
        get { return "GUILD_POINTS_LEADERBOARDS.MAX-EVENT_NUMBER." + EventNumber.ToString(); }
    }

    public ObscuredString GuildSoloLeaderboardShortCode
    {
        // Reads the guild id from the global player info on each access, so the player's guild
        // info must be present.
        get { return "GUILD_SOLO_POINTS_LEADERBOARDS.EVENT_NUMBER." + EventNumber.ToString() + ".GUILD_ID." +
                                       GameInfoManager.instance.PlayerInfo.GuildInfo.GuildID; }
    }

    public string TimeLeftToEndString()
    {
        return Utils.GetTimeLeftToTimestamp(EndTime);
    }

    public TimeSpan EventTimeLeftToEndTimeSpan()
    {
        // Positive while the end is ahead and negative after it; measured against the soft server
        // time, not the device clock.
        return EndTime.Subtract(GameInfoManager.instance.ServerTime.GetSoftTime());
    }

    public string TimeLeftToNexEventStartString()
    {
        return Utils.GetTimeLeftToTimestamp(StartTime_NextEvent);
    }

    public string TimeLeftToStartString()
    {
        return Utils.GetTimeLeftToTimestamp(StartTime);
    }

    public TimeSpan EventTimeLeftToStartTimeSpan()
    {
        return StartTime.Subtract(GameInfoManager.instance.ServerTime.GetSoftTime());
    }

    private bool HasEventEnded()
    {
        // Strict comparison, so a time equal to EndTime still counts as not ended.
        return GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(EndTime) > 0;
    }

    private bool HasEventStarted()
    {
        return GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(StartTime) > 0;
    }

    public bool HasNextEventStarted()
    {
        return GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(StartTime_NextEvent) > 0;
    }

    private bool IsEventInProgress()
    {
        // Both bounds are exclusive, and the soft time is read once for each bound.
        return GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(StartTime) > 0 && GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(EndTime) < 0;
    }

    public void OnDisable()
    {
        // Stops the once-a-second poll; enabling the object again does not restart it.
        CancelInvoke();
    }

    void CheckForEventChange()
    {
        // CurrentEventState is never refreshed, so every transition counts as a change, including
        // waiting to in progress, and each one leads to EventChanged.
        if (CurrentEventState != EventState)
        {
            Debug.Log("Event Changed!");
            EventChanged();

            if (OnEventEnded != null)
            {
                // Runs after EventChanged has already asked the application to quit, and runs
                // whatever the new state is.
                OnEventEnded();
            }
        }
    }

    void EventChanged()
    {
        Debug.Log("Ok retrieving new data from server.....");
	
        EventEndedAlreadyCalled = false;
        EventStartedAlreadyCalled = false;
	    
        // Slows game time almost to a stop while Application.Quit takes effect; Unity ignores
        // Application.Quit in the editor.
        Time.timeScale = 0.000001f;
        Application.Quit();
    }

    public enum EVENT_STATE
    {
        NONE,
        WAITING_FOR_EVENT_TO_START,
        EVENT_IN_PROGRESS,
        EVENT_IS_OVER
    }

 
}
