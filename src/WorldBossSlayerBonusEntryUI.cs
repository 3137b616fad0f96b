/*
 * Sets the description once at Start to the localized "SlayerBonus" term, formatted with the
 * server's world boss slayer bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldBossSlayerBonusEntryUI : MonoBehaviour {

    public Text Description_Text;

    public void Start ()
    {
        Description_Text.text = Utils.GetLocalizedText("Term", "SlayerBonus", new object[] { GameInfoManager.instance.ServerDefinitions.WorldBossSlayerBonus });
    }
}
