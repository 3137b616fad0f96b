/*
 * Animates the star goals for a campaign mission result: the bar fills toward the value the
 * player's time earns, and stars 2 and 3 light up as it passes set marks. Run resets the display,
 * shows the two time limits, starts the FillProgress coroutine and reports star 1 at once. The
 * coroutine reports later stars through OnStarGained and ends with OnAllStarsGained. Mission must
 * be assigned before Run.
 */
using UnityEngine;
using static CampaignMissions;
using System.Collections;
using UnityEngine.UI;

public class MissionStarGoals : MonoBehaviour
{
    public Text Star2Time_Text;
    public Text Star3Time_Text;

    public EnergyBar ProgressBar;

    public GameObject Star_Win_GO;
    public GameObject Star_2_GO;
    public GameObject Star_3_GO;

    public Text MyTime_Text;

    public System.Action<int> OnStarGained;
    public System.Action OnAllStarsGained;

    CampaignMission mission;

    float ProgressSpeed = 4f;

    public CampaignMission Mission
    {
        get
        {
            return mission;
        }

        set
        {
            mission = value;
        }
    }

    /// <summary>
    /// Maps a time to a 0–100 bar value on a straight line where the star 3 limit gives 100 and the
    /// star 2 limit gives 50, with the star 2 limit the larger. Example with limits 60 and 40:
    /// valueRange is 2.5, and a time of 50 gives (40 - 50 + 40) × 2.5 = 75. Times beyond either
    /// limit are clamped.
    /// </summary>
    float GetValueForProgress(int _timeValue)
    {
        float timeValue = _timeValue;

        float star2 = (int)Mission.Definition.Star2TimeLimit;
        float star3 = (int)Mission.Definition.Star3TimeLimit;

        float valueRange = 50f / (star2 - star3);

        float value = 100f / valueRange - timeValue + star3;
        value = value * valueRange;

        if (value > 100)
        {
            value = 100;
        }
        else if(value < 0)
        {
            value = 0;
        }

        return value;
    }

    public IEnumerator FillProgress()
    {
        if (!Mission.NeverPlayedThisMission)
        {
            bool star2gained = false;

            int starCount = (int)Mission.Stars;

            float yourProgress = GetValueForProgress((int)Mission.Time);

            // Steps of 4 with 0.03 s real-time waits, so the fill also runs while timeScale is 0.
            // The bar first passes 50 at i = 52 and reaches 100 at most once, since the loop stops
            // at yourProgress, which never exceeds 100.
            for(float i = 0; i <= yourProgress; i = i + ProgressSpeed)
            {
                ProgressBar.SetValueCurrent(Mathf.RoundToInt(i));

                if(ProgressBar.valueCurrent >= 50 && !star2gained && starCount >= 2)
                {
                    star2gained = true;
                    Star_2_GO.SetActive(true);
                    AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.STAR_GAINED_SMALL);

                    if(OnStarGained != null)
                    {
                        OnStarGained(2);
                    }
                }
                if(ProgressBar.valueCurrent >= 100 && starCount >= 3)
                {
                    Star_3_GO.SetActive(true);
                    AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.STAR_GAINED_SMALL);

                    if (OnStarGained != null)
                    {
                        OnStarGained(3);
                    }
                }

                yield return new WaitForSecondsRealtime(0.03f);
            }
        }

        // Also raised for a mission never played, straight away and without any fill.
        if (OnAllStarsGained != null)
        {
            OnAllStarsGained();
        }
    }

    public void Run()
    {
        Star_Win_GO.SetActive(false);
        Star_2_GO.SetActive(false);
        Star_3_GO.SetActive(false);

        // The own-time text is hidden for a mission never played, though its text is still written
        // below.
        MyTime_Text.gameObject.SetActive(!Mission.NeverPlayedThisMission);

        MyTime_Text.text = Mission.Time.ToString() + "s";
        Star2Time_Text.text = Mission.Definition.Star2TimeLimit.ToString() + "s";
        Star3Time_Text.text = Mission.Definition.Star3TimeLimit.ToString() + "s";

        ProgressBar.SetValueMax(100);
        ProgressBar.SetValueCurrent(0);

        // StartCoroutine runs FillProgress up to its first yield during this call. For an unplayed
        // mission that means OnAllStarsGained fires before the star 1 check below; for a played
        // one the first step sets the bar to 0.
        StartCoroutine("FillProgress");

        Debug.Log("Mission.Stars : " + Mission.Stars.ToString());
        Debug.Log("Mission.Time : " + Mission.Time.ToString());

        if((int)Mission.Stars >= 1)
        {
            Debug.Log("eg?");
            Star_Win_GO.SetActive(true);
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.STAR_GAINED_SMALL);

            if (OnStarGained != null)
            {
                OnStarGained(1);
            }
        }
    }
}
