/*
 * A Text label that counts its shown number toward each new value instead of jumping to it.
 * Assigning text parses an integer into HardAmount; the first assignment also sets SoftAmount so
 * nothing counts at start. Tick then runs every 0.01 s, moving SoftAmount toward HardAmount and
 * playing a tick sound, until the two match.
 */
using UnityEngine;
using I2.Loc;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class CountingText : Text
{
    [SerializeField] ObscuredInt HardAmount;
    ObscuredInt SoftAmount;

    bool init;
    int TickAmount;
    

    protected override void Start()
    {
        base.Start();

    }

    void Tick()
    {
        if (HardAmount < SoftAmount)
        {
            // The step is a fourteenth of the gap plus one, so it is never zero: a gap of 100
            // gives 7 + 1 = 8.
            TickAmount = Mathf.FloorToInt((SoftAmount - HardAmount) / 14) + 1;
            SoftAmount = SoftAmount - TickAmount;
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SLOT_TICK);
        }

        else if (HardAmount > SoftAmount)
        {
            TickAmount = Mathf.FloorToInt((HardAmount - SoftAmount) / 14) + 1;
            SoftAmount = SoftAmount + TickAmount;
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SLOT_TICK);
        }

        else
        {
            CancelInvoke();
        }

        // SetText writes base.text directly, so the display update is not parsed again and does
        // not restart the counting.
        SetText(SoftAmount.ToString(Utils.MyStringFormat));
    }


    void SetText(string value)
    {
        base.text = value;
    }

    public override string text
    {
        get
        {
            return base.text;
        }
        set
        {
            int setValue = 0;
            // Text that does not parse leaves HardAmount unchanged, but the counting is still
            // restarted below.
            if (int.TryParse(value, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out setValue))
                HardAmount = setValue;
            if (!init)
            {
                init = true;
                SoftAmount = HardAmount;
            }

            // A new assignment replaces the running repeat. CancelInvoke in Tick stops it once the
            // target is reached.
            CancelInvoke("Tick");
            InvokeRepeating("Tick", 0, 0.01f);
        }
    }
}
