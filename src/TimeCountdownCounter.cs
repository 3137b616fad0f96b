using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the time left until Time (server soft time) and raises OnTimerOver once when it is reached.
/// Counting starts when Time is assigned.
/// </summary>
public class TimeCountdownCounter : MonoBehaviour
{
    public Text Time_Text;

    public event Action OnTimerOver;

    private DateTime time;
    private bool running;

    public DateTime Time
    {
        get { return time; }
        set
        {
            time = value;
            running = true;
            Refresh();
        }
    }

    void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        if (!running)
            return;

        Time_Text.text = Utils.GetTimeLeftToTimestamp(time);

        if (time <= GameInfoManager.instance.ServerTime.GetSoftTime())
        {
            running = false;
            if (OnTimerOver != null)
                OnTimerOver();
        }
    }
}
