/*
 * Fills the description once on Start with a localized guild boss slayer bonus text, passing the
 * server-defined bonus and the current soft-time year.
 */
using UnityEngine;
using UnityEngine.UI;


public class GuildBossSlayerBonusEntryUI : MonoBehaviour
{
	public Text Description_Text;

    public void Start()
    {
        Description_Text.text = Utils.GetLocalizedText("Term", "GuildSlayerBonus", GameInfoManager.instance.ServerDefinitions.GuildBossSlayerBonus, GameInfoManager.instance.ServerTime.GetSoftTime().Year.ToString());
    }
}
