/*
 * Lists the missions of one dungeon. SetupPanel must run before ShowPanel: it stores the dungeon
 * and fills the store button, title, closing text and currency label. ShowPanel then uses the
 * stored Dungeon to rebuild one entry per mission definition before the base panel is shown.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;


public class DungeonMissionsPanel : MenuPanel {

	public EventStoreButtonUI StoreButton;
	public GameObject DungeonMissionEntryUI_Prefab;
	public GameObject DungeonMissions_GO;
	public RectTransform ContentToRebuild;
	public DungeonDefinitions.DungeonDefinition Dungeon;
	public VC_Label Label_VC;
	public Text Title_Text;
	public Text End_Text;
	public SwapblinkObjects SwapBlink;
	public GameObject DungeonVC_GO;
	public GameObject DayResetTimer_GO;

	public override void OnFadeInStarted() {
		base.OnFadeInStarted();
	}

	public override void OnFadeOutFinished() {
		base.OnFadeOutFinished();
		Debug.Log("Rebuilduju layout");
		// Forces ContentToRebuild's layout to be recalculated now rather than later in the frame.
		LayoutRebuilder.ForceRebuildLayoutImmediate(ContentToRebuild);
	}

	public void SetupPanel(DungeonDefinitions.DungeonDefinition _dungeonToShow) {
		Dungeon = _dungeonToShow;
		Debug.Log("Dungeon.StoreId: " + Dungeon.StoreId);
		StoreButton.Setup(Dungeon.StoreId);
		Title_Text.text = Dungeon.DungeonName.ToUpper();


		// A closing countdown is shown only for dungeons limited to certain weekdays or month
		// days; other dungeons get a fixed text.
		if (Dungeon.IsWeekDaysRestricted() || Dungeon.IsMonthDaysRestricted()) {
			End_Text.text = "CLOSES IN: " + Utils.GetTimeLeftToTimestamp(Dungeon.GetDateWhenDungeonClose());
		} else {
			End_Text.text = "CLOSES SOON!";
		}

		// The label state is reset first because the panel is reused across dungeons: the suffix
		// is emptied, only the currency object stays visible, and there are no blink targets.
		Label_VC.Sufix = string.Empty;
		DungeonVC_GO.SetActive(true);
		DayResetTimer_GO.SetActive(false);

		SwapBlink.ObjectsToSwapblink.Clear();

		// Dungeon keys alternate the currency display with the day-reset timer and show the amount
		// out of 2.
		if (Dungeon.PriceType == LegendaryGlobals.VC_TYPE.DUNGEON_KEYS) {
			SwapBlink.ObjectsToSwapblink.Add(DungeonVC_GO);
			SwapBlink.ObjectsToSwapblink.Add(DayResetTimer_GO);

			Label_VC.Sufix = "/2";
		}


		Label_VC.VC_Type = Dungeon.PriceType;
	}

	public override void ShowPanel(MenuPanel lastPanel) {
		Debug.Log("U");
		Utils.DestroyAllChildren(DungeonMissions_GO.transform);

		foreach (DungeonDefinitions.DungeonMissionDefinition dungeonMissionDefinition in Dungeon.Missions) {
			DungeonMissionEntryUI newUIEntry = Utils.CreateGameObject<DungeonMissionEntryUI>(DungeonMissionEntryUI_Prefab, DungeonMissions_GO.transform);
			newUIEntry.Mission = GameInfoManager.instance.PlayerInfo.PlayerDataExtended.DungeonMissions.GetMissionById(Dungeon.DungeonId, (int)dungeonMissionDefinition.MissionId);
		}
		base.ShowPanel(lastPanel);
	}
}
