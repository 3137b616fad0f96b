/*
 * Fills a mission details view: for a campaign mission it shows and runs the star goals, and for a
 * dungeon mission it hides them. Both overloads then list rewards. Each Setup clears the reward
 * list first and then spawns one reward entry per item from the prefab, so calling Setup again
 * replaces the list rather than adding to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignMissionDetailsUI : MonoBehaviour {


	public GameObject MissionReward_Prefab;
	public GameObject RewardsList_GO;
	public MissionStarGoals StarGoals;



	public void Setup(CampaignMissions.CampaignMission _mission) {
		StarGoals.gameObject.SetActive(true);
		StarGoals.Mission = _mission;
		StarGoals.Run();
		Utils.DestroyAllChildren(RewardsList_GO.transform);
		// First-victory rewards appear only while the player has never played this campaign
		// mission. They are spawned before the possible rewards, so they come first in the list.
		if (_mission.NeverPlayedThisMission) {

			foreach (GameItems.GameItem gameItem in _mission.Definition.FirstVictoryRewards) {
				GenericRewardUI newReward = Utils.CreateGameObject<GenericRewardUI>(MissionReward_Prefab, RewardsList_GO.transform);
				newReward.Item = gameItem;
			}
		}

		//possible losts still go here if someone would ever want to add one
		foreach (GameItems.GameItem gameItem in _mission.Definition.PossibleRewards) {
			GenericRewardUI newReward = Utils.CreateGameObject<GenericRewardUI>(MissionReward_Prefab, RewardsList_GO.transform);
			newReward.Item = gameItem;
		}
	}


	public void Setup(DungeonMissions.DungeonMission _mission) {
		StarGoals.gameObject.SetActive(false);
		Utils.DestroyAllChildren(RewardsList_GO.transform);
		
		// For a dungeon mission, the same first-victory rewards depend on the mission not being
		// finished. Guaranteed rewards then follow, before the possible rewards.
		if (!_mission.IsFinished) {
	
			foreach (GameItems.GameItem gameItem in _mission.Definition.FirstVictoryRewards) {
				GenericRewardUI newReward = Utils.CreateGameObject<GenericRewardUI>(MissionReward_Prefab, RewardsList_GO.transform);
				newReward.Item = gameItem;
			}
		}

		foreach (GameItems.GameItem gameItem in _mission.Definition.GuaranteedRewards) {
			GenericRewardUI newReward = Utils.CreateGameObject<GenericRewardUI>(MissionReward_Prefab, RewardsList_GO.transform);
			newReward.Item = gameItem;
		}

		//possible losts still go here if someone would ever want to add one
		foreach (GameItems.GameItem gameItem in _mission.Definition.PossibleRewards) {
			GenericRewardUI newReward = Utils.CreateGameObject<GenericRewardUI>(MissionReward_Prefab, RewardsList_GO.transform);
			newReward.Item = gameItem;
		}
	}
}
