/*
 * Tracks server time through an offset from the device clock and raises timed events from it.
 * SetHardTime takes the server's milliseconds and stores the offset. GetSoftTime then gives UtcNow
 * minus that offset. While enabled, a once-per-second check raises the new-day, five-minute and
 * energy events. Each event has its own flag so it fires once per window.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ServerTime : MonoBehaviour {

    ObscuredLong RawTimeReturnedFromGS;
    public System.Action<ObscuredLong> OnGetServerTime;
    public System.Action OnNewDayBegun;
    public System.Action On5minuteTrigger;
    public System.Action OnEnergyGainedTrigger;
    

    DateTime HardServerTime;
    TimeSpan DeltaTime;

    //ENEGY GENERATE
    public double TimePassedForNextEnergy;
    public System.DateTime EnergyStartingTime;
    ObscuredBool NewDayBegun = false;
    ObscuredBool Trigger5MinuteTriggered=true;
    ObscuredBool TriggerEnergyGainedTriggered = true; // Takhle jsem se jen ujistil, ze kdyz to dojede na ENergy infinity niculako trigger nebude volan, protoze to byl jen Energy TRIGGER ale ne to ze se energie pridala.

    public TimeSpan GetTimeToEndOfDay()
    {
        TimeSpan endOfDayTimeSpan = TimeSpan.FromHours(24);
        // Time left until midnight: a soft time of 22:30 gives 24 h minus 22:30, which is 1:30.
        return endOfDayTimeSpan.Subtract(GetSoftTime().TimeOfDay);
    }



    public DateTime GetSoftTime()
    {
        return DateTime.UtcNow.Subtract(DeltaTime);
    }

    public void OnEnable()
    {
        InvokeRepeating("CheckForSpecialEvent", 0, 1);
    }

    public void OnDisable()
    {
        CancelInvoke();
    }

    void CheckForSpecialEvent()
    {
        if (GetSoftTime().Hour == 0)
        {
            // The new-day event fires once during minute 00:00. The flag is cleared only once both
            // the hour and the minute are non-zero.
            if(GetSoftTime().Minute==0 && NewDayBegun==false)
            {
                NewDayBegun = true;
                Debug.Log("New Day Begun!");
                if (OnNewDayBegun != null)
                {
                    OnNewDayBegun();
                }
            }
        }else if(GetSoftTime().Hour!=0)
        {
            if (GetSoftTime().Minute != 0 && NewDayBegun == true)
            {
                NewDayBegun = false;
            }
        }

        // Fires once in each minute divisible by five, and re-arms in the next minute that is not.
        if (GetSoftTime().Minute % 5 == 0 && Trigger5MinuteTriggered == false)
        {
            Trigger5MinuteTriggered = true;
            if (On5minuteTrigger != null)
            {
                On5minuteTrigger();
            }

        }else if (GetSoftTime().Minute % 5 != 0 && Trigger5MinuteTriggered == true)
        {
            Trigger5MinuteTriggered = false;
        }
        
        // ENERGY EVENT TRIGGERING


        if (this.GetSoftTime().CompareTo(this.EnergyStartingTime) >= 0 && !TriggerEnergyGainedTriggered)
        {
            // The next energy time moves forward by 5 min 3 s. The next check then sees soft time
            // before it and re-arms the trigger, so the event repeats about every 5 min 3 s.
            this.EnergyStartingTime = EnergyStartingTime.AddMinutes(5).AddSeconds(3d);
            TriggerEnergyGainedTriggered = true;
            Debug.Log("Energy gained!!! Posilam vsem co si prejou!");
            if (OnEnergyGainedTrigger != null)
            {
                OnEnergyGainedTrigger();
            }

        }else if(this.GetSoftTime().CompareTo(this.EnergyStartingTime) <0 && TriggerEnergyGainedTriggered)
        {
            Debug.Log("Nastavuju TRigger na FALSE!");
            TriggerEnergyGainedTriggered = false;
        }


    }

    public void SetHardTime(ObscuredLong _time)
    {
        RawTimeReturnedFromGS = _time;
        
        HardServerTime = Utils.GetUTCDateTimeFromMiliseconds((double)RawTimeReturnedFromGS);

        // The offset is now minus (server time minus 10 s), so soft time runs 10 s behind the
        // server.
        DeltaTime = DateTime.UtcNow.Subtract(HardServerTime.AddSeconds(-10));

        // With TimePassedForNextEnergy at 120000 ms, the next energy time is 3 minutes away.
        EnergyStartingTime = this.GetSoftTime().AddMinutes(5).AddMilliseconds(-TimePassedForNextEnergy);
        // From the server's time on the trigger is armed, so energy already due (300000 ms passed)
        // is raised at the next check.
        TriggerEnergyGainedTriggered = false;
    }

    public void RefreshHardTimeFromServer()
    {
        // SetHardTime is passed as the callback that receives the server's time.
        GameSparksManager.instance.GetServerTimeFromGS(SetHardTime);
    }

}
