/*
 * Runs server-backed goodie timers: the player pays a price to start a timer, waits out its
 * duration, then collects its reward. Each GoodieTimer derives its state from StartTime, the
 * definition's Duration in seconds and the server soft time, with DateTime.MinValue meaning not
 * started. TimerClicked starts or collects depending on that state. The server then calls
 * OnGoodieTimerStarted or OnGoodieTimerCollected, which update StartTime and raise OnTimerStarted
 * or OnTimerCollected.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoodieTimers 
{
    public List<GoodieTimer> GoodieTimersList = new List<GoodieTimer>();

    public class GoodieTimer
    {
        public enum TIMER_STATE
        {
            NONE,
            READY_TO_BE_COLLECTED,
            IN_PROGRESS,
            WAITING_TO_BE_STARTED,
        }

        public Action OnTimerStarted;
        public Action OnTimerCollected;

        public LegendaryGlobals.GOODIE_TIMER_ID GoodieTimerId;

        public DateTime StartTime;

        public GoodieTimer(ObscuredString _goodieTimerId,ObscuredLong _startTime)
        {
            GoodieTimerId =
                (LegendaryGlobals.GOODIE_TIMER_ID) Enum.Parse(typeof(LegendaryGlobals.GOODIE_TIMER_ID),
                    _goodieTimerId);
            // -1 marks a timer that has not been started and is stored as DateTime.MinValue; other
            // values are milliseconds turned into UTC.
            if((long)_startTime!=-1)
            {

                StartTime = Utils.GetUTCDateTimeFromMiliseconds((long)_startTime);
            }
            else
            {
                StartTime= DateTime.MinValue;
            }
            
        }

        public DateTime EndTime
        {
            get { return StartTime.AddSeconds(Definition.Duration); }
        }

        public GoodieTimersDefinitions.GoodieTimersDefinition Definition
        {
            get {  return GameInfoManager.instance.GoodieTimersDefinitions.GetGoodieTimerDefinition(GoodieTimerId); }
        }

        public TIMER_STATE TimerState
        {
            get
            {
                // Checked in order: MinValue means WAITING_TO_BE_STARTED, strictly between start
                // and end means IN_PROGRESS, and past the end means READY_TO_BE_COLLECTED. E.g. a
                // 3600 s timer started at 10:00 is IN_PROGRESS at 10:30 and READY_TO_BE_COLLECTED
                // at 11:00:01, while at exactly the start or end instant it is NONE.
                if (StartTime == DateTime.MinValue)
                {
                    return TIMER_STATE.WAITING_TO_BE_STARTED;
                }

                if (IsTimerInProgress())
                {
                    return TIMER_STATE.IN_PROGRESS;
                }

                if (HasTimerEnded())
                {
                    return TIMER_STATE.READY_TO_BE_COLLECTED;
                }

                return TIMER_STATE.NONE;
            }
        }

        private bool HasTimerEnded()
        {
            return GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(EndTime)>0;
        }

        private bool HasTimerStarted()
        {
            return GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(StartTime)>0;
        }

        private bool IsTimerInProgress()
        {
            return GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(StartTime) > 0 && GameInfoManager.instance.ServerTime.GetSoftTime().CompareTo(EndTime) < 0;
        }

        public string TimerTimeLeftToEndString()
        {
            return Utils.GetTimeLeftToTimestamp(EndTime);
        }

        public void TimerClicked()
        {
            // TimerState is read again for each check, so it reflects the current time; in
            // IN_PROGRESS or NONE a click does nothing.
            if (TimerState == TIMER_STATE.WAITING_TO_BE_STARTED)
            {
                StartTimer();
            }
            else if (TimerState == TIMER_STATE.READY_TO_BE_COLLECTED)
            {
                CollectReward();
            }
        }

        public void CollectReward()
        {
            if (TimerState == TIMER_STATE.READY_TO_BE_COLLECTED)
            {
                GameSparksManager.instance.CollectGoodieTimer(GoodieTimerId, OnGoodieTimerCollected);
            }
        }


        public void StartTimer()
        {
            // Balance is checked before the state, but nothing is deducted here; the price is
            // taken in OnGoodieTimerStarted only after the server confirms.
            if (GameInfoManager.instance.PlayerCurrecy.GetVCBalance(Definition.PriceType) >=Definition.Price)
            {
                if (TimerState == TIMER_STATE.WAITING_TO_BE_STARTED)
                {
                    GameSparksManager.instance.StartGoodieTimer(GoodieTimerId, OnGoodieTimerStarted);
                }
            }
            else
            {
                ImmortalUIManager.instance.NotificationPanel.Show("Not enough ressources!",3);
            }
        }

        /// <summary>
        /// A start the server refused arrives as DateTime.MinValue and changes nothing.
        /// </summary>
        private void OnGoodieTimerStarted(DateTime _startTime)
        {
            if (_startTime == DateTime.MinValue)
            {
                return;
            }

            // StartTime is set from the local soft time, not from the value the server sent back.
            GameInfoManager.instance.PlayerCurrecy.SubVC(Definition.PriceType,Definition.Price);
            StartTime = GameInfoManager.instance.ServerTime.GetSoftTime();

            if (OnTimerStarted != null)
            {
                OnTimerStarted();
            }
        }

        private void OnGoodieTimerCollected(GameItems rewards)
        {
            // Resetting to MinValue returns the timer to WAITING_TO_BE_STARTED before the rewards
            // are given.
            StartTime = DateTime.MinValue;

            rewards.GiveContent(true, false, true, true);

            if (OnTimerCollected != null)
            {
                OnTimerCollected();
            }
        }
    }

    public GoodieTimer GetGoodieTimer(LegendaryGlobals.GOODIE_TIMER_ID _goodieTimerId)
    {
        foreach (GoodieTimer goodieTimer in GoodieTimersList)
        {
            if (goodieTimer.GoodieTimerId == _goodieTimerId)
            {
                return goodieTimer;
            }
        }
        
        // An id with no stored timer gets a new unstarted one added to the list, so this never
        // returns null.
        GoodieTimer gTimerToAdd = new GoodieTimer(_goodieTimerId.ToString(),-1);
        GoodieTimersList.Add(gTimerToAdd);
        return gTimerToAdd;
    }

   
}
