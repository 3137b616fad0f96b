using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's balance of one currency, followed by Sufix (e.g. "1/2" for dungeon keys).
/// The balance is re-read every frame, so the label follows every change to it.
/// </summary>
public class VC_Label : MonoBehaviour
{
    public Text Amount_Text;
    public string Sufix = string.Empty;
    public LegendaryGlobals.VC_TYPE VC_Type = LegendaryGlobals.VC_TYPE.GEMS;

    public void Setup(LegendaryGlobals.VC_TYPE vcType)
    {
        VC_Type = vcType;
        Refresh();
    }

    void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        string text = ((long)GameInfoManager.instance.PlayerCurrecy.GetVCBalance(VC_Type)).ToString(Utils.MyStringFormat) + Sufix;
        // Assigned only on change, so a counting text is not restarted every frame.
        if (Amount_Text.text != text)
            Amount_Text.text = text;
    }
}
