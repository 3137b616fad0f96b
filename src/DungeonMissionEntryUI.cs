/*
 * Shows one dungeon floor as an entry. Assigning Mission runs Setup, which fills the affinity
 * colour, cost, price icon and floor name and clears the reward slot. SetFinished then decides the
 * lock state and whether the first-victory reward is shown. Finished state is read from the
 * player's dungeon mission data, looked up by dungeon id and mission id, rather than from the
 * assigned object.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class DungeonMissionEntryUI : MonoBehaviour {

	public Button MissionButton;
	public GameObject Lock_GO;
	public Text Price_Text;
	public Image Affinity_Image;
	public Text FloorName_Text;
	public Image PriceType;

	public GameObject GuaranteedReward_GO;
	public GameObject RewardPrefab;

	public GameObject Checkmark_GO;

	private DungeonMissions.DungeonMission mission;

	public DungeonMissions.DungeonMission Mission { 
		get {
			return mission;
		} 
		set {
			mission = value;
			Setup();
		}
	}

	private void Setup() { 
		Debug.Log("Nastavuju misi : " + Mission.Id + " pro dungeon : " + Mission.DungeonId);
		Affinity_Image.color = Utils.GetColorByToken(Mission.Definition.Affinity);
		Price_Text.text = Mission.Definition.Cost.ToString();
		PriceType.sprite = AssetManager.instance.ImageManager.GetVCIcon(Mission.Definition.Parent.PriceType);
		Utils.DestroyAllChildren(GuaranteedReward_GO.transform);
		// Mission ids start at 0, so the number passed is Id + 1; for example, mission 0 becomes
		// 1.
		FloorName_Text.text = "Floor " + Utils.ToRoman(Mission.Id + 1);

		SetFinished(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DungeonMissions.GetMissionById(Mission.Definition.Parent.DungeonId, Mission.Id).IsFinished);

	}

	private void SpawnReward() {
		GenericRewardUI newReward = Utils.CreateGameObject<GenericRewardUI>(RewardPrefab, GuaranteedReward_GO.transform);
		// Only the first first-victory reward is shown, rebuilt as a new GameItem from its id,
		// count and rarity. An empty reward list would throw at index 0.
		newReward.Item = new GameItems.GameItem(Mission.Definition.FirstVictoryRewards[0].ItemId.ToString(), Mission.Definition.FirstVictoryRewards[0].Count, (int)Mission.Definition.FirstVictoryRewards[0].Rarity);
	}


	private void SetFinished(bool _isFinished) {
		// A finished floor is open and checked, with no reward shown. An unfinished floor always
		// shows its reward, and it is open only if it is mission 0 or the previous mission is
		// finished.
		if (_isFinished) {
			Debug.Log("Pro tuto misi" + Mission.Id + " plati ze je Finished, proto je otevrena");
			SetEnable(true);
			Checkmark_GO.SetActive(true);
		} else {
			Checkmark_GO.SetActive(false);
			if (Mission.Id == 0) { //first one is always opened
				Debug.Log("Pro tuto misi" + Mission.Id + " plati ze je to 1.mise a proto bude otevrena");
				SpawnReward();
				SetEnable(true);
			} else {
				if (GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DungeonMissions.GetMissionById(Mission.Definition.Parent.DungeonId, Mission.Id - 1).IsFinished) { 
					Debug.Log("Pro tuto misi" + Mission.Id + " plati ze minula mise " + (Mission.Id - 1) + "je dokoncena takze tato mise bude otevrena");
					SpawnReward();
					SetEnable(true);			
				} else {
					Debug.Log("Pro tuto misi" + Mission.Id + " plati ze je zavrena");
					SpawnReward();
					SetEnable(false);
				}
			}
	    
		}
	}

	/// <summary>
	/// The lock overlay is the inverse of the button's interactability.
	/// </summary>
	private void SetEnable(bool enabled) {
		Lock_GO.gameObject.SetActive(!enabled);
		MissionButton.interactable = enabled;
	}

	public void ButtonClicked() {
		if (Mission != null) {
			QuestsMenuManager.instance.TeamChooserPanel.Setup(Mission);
			QuestsMenuManager.instance.TeamChooserPanel.ShowPanel();
		} else {
			Utils.ShowSystemError("ERROR : Mission definition not found!");
		}
	}
}
