/*
 * Guild teaser that computes how many ranks the player still needs for guilds and shows a
 * localized countdown or an open message; continue either just closes or also opens the guild
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildTeaserWindow : MonoBehaviour {

	public Text Description_Text;

	private int rankNeeded;

	private void Start () {
		rankNeeded = (int)GameInfoManager.instance.ServerDefinitions.MinimumRankForGuildJoin - (int)GameInfoManager.instance.PlayerInfo.PlayerDataExtended.PlayerRank;

		if (rankNeeded > 0) {
			Description_Text.text = Utils.GetLocalizedText("Term", "GuildTeaserDesc", rankNeeded);
		} else {
			Description_Text.text = "Guilds Opened!";
		}
	}

	private void Update () {
		
	}

	public void ContinueClicked() {
		if (rankNeeded > 0) {
			Destroy(gameObject);
		} else {
			ImmortalUIManager.instance.GuildButton_Clicked();
			Destroy(gameObject);
		}
	}

}
