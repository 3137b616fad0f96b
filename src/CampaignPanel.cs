/*
 * Browses campaign chapters. ShowPanel jumps to the highest chapter the player has reached. Setup
 * rebuilds the view for one chapter: the n/total label, a star progress bar, one entry per mission
 * definition, and the next and previous buttons. SelectedChapterId is the shared state.
 * NextCampaign and PreviousCampaign move it by one and call Setup only when the target chapter has
 * mission definitions.
 */
using UnityEngine;
using UnityEngine.UI;


public class CampaignPanel : MenuPanel {

	public Button NextChapter_Button;
	public Button PreviousChapter_Button;

	public GameObject ChapterMissionsList;

	public Text ChapterNumber_Text;

	/// <summary>
	/// The current chapter, held as an anti-cheat obscured int. It converts implicitly to int when
	/// passed to Setup.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt SelectedChapterId;
	public GameObject CampaignMissionUIEntryPrefab;
	public EnergyBar CampaignProgress_EnergyBar;


	public override void ShowPanel(MenuPanel lastPanel)
	{
		SelectedChapterId = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.MaxCampaignReached();


		Setup(SelectedChapterId);
		base.ShowPanel(lastPanel);
		
	}


	public void Setup(int campaignId) {
		ChapterNumber_Text.text = campaignId.ToString() + "/" + GameInfoManager.instance.CampaignMissionDefinitions.CampaignsCount.ToString(); 
		// The bar's maximum is all stars obtainable in the chapter, and its current value is the
		// stars the player holds, so the fill shows chapter completion.
		CampaignProgress_EnergyBar.SetValueMax(GameInfoManager.instance.CampaignMissionDefinitions.GetTotalStarsCount(campaignId));
		CampaignProgress_EnergyBar.SetValueCurrent(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.GetStarsCount(campaignId));

		Utils.DestroyAllChildren(ChapterMissionsList.transform);
		foreach(CampaignMissionDefinitions.CampaignMissionDefinition missionDefinition in 	GameInfoManager.instance.CampaignMissionDefinitions.GetMissionsListByCampaignId(campaignId)) {
			var newMissionUIEntry = Utils.CreateGameObject<CampaignMissionEntryUI>(CampaignMissionUIEntryPrefab, ChapterMissionsList.transform);
			newMissionUIEntry.Mission = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.GetMissionById(missionDefinition.CampaignId, missionDefinition.MissionId);
			// During the mission-click tutorial step, the entry whose Id is 1 gets the highlight.
			if (newMissionUIEntry.Mission.Id == 1 && TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_MISSION).IsAvailable) {
				newMissionUIEntry.ShowHighlight(true);
			}
		}

		Debug.Log("campaignId: " + campaignId.ToString() + "   GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.MaxCampaignReached() : " + GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.MaxCampaignReached().ToString());
		// Next is offered only below the highest reached chapter, and Previous only above chapter
		// 1. For example, with max 3, chapter 2 shows both buttons and chapter 3 shows only
		// Previous.
		NextChapter_Button.gameObject.SetActive(campaignId < GameInfoManager.instance.PlayerInfo.PlayerDataExtended.CampaignMissions.MaxCampaignReached());
		PreviousChapter_Button.gameObject.SetActive(campaignId > 1); 

	}


	public void NextCampaign() {
		if (GameInfoManager.instance.CampaignMissionDefinitions.GetMissionsListByCampaignId( SelectedChapterId + 1 ).Count > 0) {
			SelectedChapterId++;
			Setup(SelectedChapterId);
		}
	}


	public void PreviousCampaign() {
		if (GameInfoManager.instance.CampaignMissionDefinitions.GetMissionsListByCampaignId( SelectedChapterId - 1 ).Count > 0) {
			SelectedChapterId--;
			Setup(SelectedChapterId);	                                                                                                
		}
	}


	/// <summary>
	/// Leaving the panel while the mission-click tutorial step is still available marks that step
	/// failed before the normal back navigation.
	/// </summary>
	public override void BackButton_Clicked() { ///kvuli tutorialu ktery se vraci zpatky do pvodniho stavu
		if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_MISSION).IsAvailable) {
			TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.CLICK_ON_MISSION).MarkAsFailed();
		}
		base.BackButton_Clicked();
	}
}
