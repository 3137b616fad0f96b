/*
 * Shows one campaign mission as a clickable entry. Assigning Mission runs Setup, which paints the
 * affinity colour, stars, energy cost and boss or treasure-goblin markers. Setup then unlocks the
 * entry only if it is mission 0 or the previous mission in the same campaign has at least one
 * star. A click hands the mission to the team chooser panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignMissionEntryUI : MonoBehaviour {

	public Button MissionButton;
	public GameObject PricePanel;
	public Text Price_Text;
	public StarsPanel Stars;
	public Image AffinityBanner_Image;
	public GameObject Boss_GO;
	public Sprite TreasureGoblin_Sprite;
	public Image Skull_Image;

	

	public GameObject  TutorialHighlightBack_GO;
	public GameObject  TutorialHighLightArrow_GO;

	private CampaignMissions.CampaignMission mission;

	
	public CampaignMissions.CampaignMission Mission { 
		get {
			return mission;
		} 
		set {
			mission = value;
			Setup();
		}
	}

	public void ShowHighlight(bool show) {
		TutorialHighlightBack_GO.SetActive(show);
		TutorialHighLightArrow_GO.SetActive(show);
	}

	private void Setup() { 
		AffinityBanner_Image.color = Utils.GetColorByToken(Mission.Definition.Affinity);
		Stars.Setup((int)Mission.Stars);
		Price_Text.text = Mission.Definition.EnergyCost.ToString();
		Boss_GO.SetActive(Mission.Definition.BossLevel);
		if (Mission.Definition.TreasureGoblinLevel)
		{
			Skull_Image.sprite = TreasureGoblin_Sprite;
		}

		if (Mission.Id == 0) { //first one is always opened
			SetEnable(true);
		} else {
			// Looks up the player's mission list for this campaign at index Id - 1. For example,
			// mission 3 is unlocked once element 2 has Stars > 0.
			if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.GetMissionsListByCampaignId(Mission.CampaignId)[Mission.Id - 1].Stars > 0) { //minus one to get the last 
				SetEnable(true);			
			} else
				SetEnable(false);
		}
	}

	/// <summary>
	/// Locking hides the affinity banner, price and stars and makes the button non-interactive. The
	/// boss marker is left as Setup set it.
	/// </summary>
	private void SetEnable(bool enabled) {
		AffinityBanner_Image.gameObject.SetActive(enabled);
		PricePanel.SetActive(enabled);
		MissionButton.interactable = enabled;
		Stars.gameObject.SetActive(enabled);
	}

	public void ButtonClicked() {
		if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_MISSION).IsAvailable) {
			TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_MISSION).MarkAsFinished();
		}
		if (Mission != null) {
			QuestsMenuManager.instance.TeamChooserPanel.Setup(Mission);
			QuestsMenuManager.instance.TeamChooserPanel.ShowPanel();
		} else {
			Utils.ShowSystemError("ERROR : Mission definition not found!");
		}
	}
}
