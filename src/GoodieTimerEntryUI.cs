/*
 * Displays one goodie timer row. Setting Timer fills the name, icons, price, duration, hero class
 * colouring and locked state from the timer's definition, and subscribes to its started and
 * collected events. Once all game data is loaded, it also schedules RefreshLabel to run every
 * second. RefreshLabel reads TimerState to show a countdown, a one-time ready effect through
 * TimerOver, or a start prompt. The row destroys itself when the definition reports the timer
 * unavailable after a collect or while it waits to be started. OnDisable removes the event
 * handlers and stops the polling.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GoodieTimerEntryUI : MonoBehaviour
{

    public Text GoodieTimerName_Text;
    public Image GoodieTimerIcon_Image;
    public Image Price_Image;
    public Text Price_Text;
    public Text Duration_Text;
    public Text Timer_Text;

    public GameObject DetailInfo_GO;

    public GameObject FlashEffectPrefab;
    public Button Button;
    public GameObject ReadyParticle;

    public List<Image> ClassColoredImages;
    public Text Class_Text;
    public GameObject Class_GO;

    public GameObject Locked_GO;
    public GameObject Unlocked_GO;

    public Text RankNeeded_Text;

    public Image GoodieTimerIcon_Locked_Image;
    public Text Class_Locked_Text;
    public GameObject Class_GO_Locked;
    public Text GoodieTimerName_Locked_Text;

    /// <summary>
    /// Makes TimerOver play its flash and sound once per ready phase; OnTimerStarted clears it for
    /// the next run.
    /// </summary>
    bool timeOverTmp;

    GoodieTimers.GoodieTimer timer;

    public GoodieTimers.GoodieTimer Timer
    {
        get
        {
            return timer;
        }

        set
        {
            // The timer shown before stops calling back into this row.
            if (timer != null)
            {
                timer.OnTimerCollected -= OnTimerCollected;
                timer.OnTimerStarted -= OnTimerStarted;
            }
            timer = value;

            GoodieTimerName_Text.text = Timer.Definition.TimerName.ToUpper();
            GoodieTimerName_Locked_Text.text = Timer.Definition.TimerName.ToUpper();
            GoodieTimerIcon_Image.sprite = Timer.Definition.UIData.GetPortrait();
            GoodieTimerIcon_Locked_Image.sprite = Timer.Definition.UIData.GetPortrait();
            Price_Image.sprite = AssetManager.instance.ImageManager.GetVCIcon(Timer.Definition.PriceType);
            Price_Text.text = Timer.Definition.Price.ToString(Utils.MyStringFormat);
            Duration_Text.text = Utils.GetHumanReadableTextForSecondsDuration((int)Timer.Definition.Duration);

            // Detail info is visible only while the timer waits to be started.
            DetailInfo_GO.SetActive(Timer.TimerState == GoodieTimers.GoodieTimer.TIMER_STATE.WAITING_TO_BE_STARTED);

            ReadyParticle.SetActive(Timer.TimerState == GoodieTimers.GoodieTimer.TIMER_STATE.READY_TO_BE_COLLECTED);

            // The button is disabled only while the timer runs; ready and waiting timers stay
            // clickable.
            Button.interactable = !(Timer.TimerState == GoodieTimers.GoodieTimer.TIMER_STATE.IN_PROGRESS);

            // These handlers stay attached until OnDisable, or the next Timer, removes them.
            Timer.OnTimerCollected += OnTimerCollected;
            Timer.OnTimerStarted += OnTimerStarted;


            // With HeroClass NONE both class badges are hidden and the class colours and texts
            // below are left untouched.
            Class_GO_Locked.SetActive(Timer.Definition.HeroClass != LegendaryGlobals.HERO_CLASS.NONE);
            Class_GO.SetActive(Timer.Definition.HeroClass != LegendaryGlobals.HERO_CLASS.NONE);
            if (Timer.Definition.HeroClass != LegendaryGlobals.HERO_CLASS.NONE)
            {
                foreach (Image image in ClassColoredImages)
                {
                    image.color = Utils.GetColorByHeroClass(Timer.Definition.HeroClass);
                }


                Class_Text.text = Utils.GetLocalizedText("HeroClass", Timer.Definition.HeroClass.ToString()).ToUpper();
                Class_Locked_Text.text = Utils.GetLocalizedText("HeroClass", Timer.Definition.HeroClass.ToString()).ToUpper();
                Class_Text.color = Utils.GetColorByHeroClass(Timer.Definition.HeroClass);
            }


            // Exactly one of Locked_GO and Unlocked_GO is active: with XPReqMin 500 and player XP
            // 499 the row is locked, and at 500 it is unlocked.
            Locked_GO.SetActive(timer.Definition.XPReqMin > GameInfoManager.instance.PlayerInfo.PlayerDataExtended.XP);
            Unlocked_GO.SetActive(timer.Definition.XPReqMin <= GameInfoManager.instance.PlayerInfo.PlayerDataExtended.XP);
            // The required-rank text is set even when the row is unlocked.
            RankNeeded_Text.text = Utils.GetLocalizedText("Term", "RankNeeded", Utils.XPtoRank(timer.Definition.XPReqMin).ToString());

            if (GameInfoManager.instance.AllDataLoaded)
            {
                //pokud mame loading screen tak se nespusti
                CancelInvoke();
                // The CancelInvoke above prevents a second repeating call when Timer is set again;
                // a delay of 0 runs the first refresh at once, and without loaded data no polling
                // starts here.
                InvokeRepeating("RefreshLabel", 0.0f, 1.0f);
            }
        }
    }

    public void ButtonClicked()
    {
        // Acts on the timer fetched from player data by GoodieTimerId rather than on the Timer
        // reference.
        GameInfoManager.instance.PlayerInfo.PlayerDataExtended.GoodieTimers.GetGoodieTimer(Timer.Definition.GoodieTimerId).TimerClicked();
    }

    public void OnEnable()
    {

    }

    public void OnDisable()
    {
        // Timer can still be null if the row is disabled before a timer was assigned.
        if (Timer != null)
        {
            Timer.OnTimerCollected -= OnTimerCollected;
            Timer.OnTimerStarted -= OnTimerStarted;
        }
        // Polling resumes only when Timer is assigned again, since OnEnable does not restart it.
        CancelInvoke();
    }

    void OnTimerCollected()
    {
        DetailInfo_GO.SetActive(true);
        ReadyParticle.SetActive(false);

        // After a collect, a timer that is no longer available removes its row.
        if (!Timer.Definition.IsTimerAvailable())
        {
            Destroy(gameObject);
        }
    }

    void OnTimerStarted()
    {
        // Cleared so that the next switch to ready plays the effect again.
        timeOverTmp = false;
        DetailInfo_GO.SetActive(false);
        Button.interactable = false;
        ReadyParticle.SetActive(false);
        Utils.CreateGameObject(FlashEffectPrefab, this.gameObject.transform, false, true);
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.STAR_GAINED);
    }



    void TimerOver()
    {
        // RefreshLabel calls this every second while the timer is ready, so the guard keeps the
        // effect from repeating.
        if (timeOverTmp == false)
        {
            Button.interactable = true;
            ReadyParticle.SetActive(true);
            Utils.CreateGameObject(FlashEffectPrefab, this.gameObject.transform, false, true);
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.STAR_GAINED);
            timeOverTmp = true;
        }
    }

    void RefreshLabel()
    {
        // Relies on Timer being set, because polling is started only from the Timer setter.
        if (Timer.TimerState == GoodieTimers.GoodieTimer.TIMER_STATE.IN_PROGRESS)
            Timer_Text.text = "QUESTING: " + Timer.TimerTimeLeftToEndString();
        else if (Timer.TimerState == GoodieTimers.GoodieTimer.TIMER_STATE.READY_TO_BE_COLLECTED)
        {
            TimerOver();
            Timer_Text.text = "COLLECT REWARD!";
        }
        else if (Timer.TimerState == GoodieTimers.GoodieTimer.TIMER_STATE.WAITING_TO_BE_STARTED)
        {
            Timer_Text.text = "START QUESTING NOW!";
            Button.interactable = true;

            // A waiting timer whose definition is no longer available removes its row here as
            // well.
            if (!Timer.Definition.IsTimerAvailable())
            {
                Destroy(gameObject);
            }
        }
    }
}
